using Torrozo.UI.RecipeEditor.View;

namespace UI.ViewModel
{
    /// <summary>
    /// The recipe folder tree of a page; Root is null until the tree is built.
    /// </summary>
    public interface IRecipeFolders
    {
        TreeViewFolderItem Root { get; }
    }
}
