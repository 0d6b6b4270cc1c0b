using System;
using System.Collections.Generic;

namespace Hestia.UI.ViewModel
{
    /// <summary>
    /// The recipe store of the runtime as the recipe UI sees it. Every call names the chamber by
    /// its module id string; recipe and folder names are paths with '\' between their parts.
    /// </summary>
    public interface IUiRecipeManager
    {
        string LoadRecipe(string chamId, string recipeName);

        Tuple<string, string> LoadRunTimeRecipeInfo(string chamId);

        IEnumerable<string> GetRecipes(string chamId, bool includeUsedRecipe);

        bool DeleteRecipe(string chamId, string recipeName);

        bool SaveAsRecipe(string chamId, string recipeName, string recipeContent);

        bool SaveRecipe(string chamId, string recipeName, string recipeContent);

        bool RenameRecipe(string chamId, string oldName, string newName);

        bool CreateFolder(string chamId, string folderName);

        bool DeleteFolder(string chamId, string foldName);

        string GetXmlRecipeList(string chamId, bool includingUsedRecipe);

        bool RenameFolder(string chamId, string oldName, string newName);

        string GetRecipeFormatXml(string chamId);

        string GetRecipeTemplate(string chamId);
    }
}
