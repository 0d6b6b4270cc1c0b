using System.Collections.Generic;

namespace UI.ViewModel
{
    /// <summary>
    /// What a recipe page shows: the selected recipe, the folder tree, and the items and
    /// parameters of the open recipe.
    /// </summary>
    public interface IPageRecipeModel
    {
        string SelectedRecipe { get; set; }

        string RecipeName { get; }

        string FileName { get; set; }

        IRecipeFolders Folders { get; }

        IList<KeyValuePair<string, object>> RecipeTreeViewItems { get; set; }

        object SelectedItemParameters { get; set; }
    }
}
