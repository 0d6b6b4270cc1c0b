/*
 * Implements the recipe manager interface by forwarding each call to the service's recipe
 * endpoint. Each method first converts the chamber id string with ModuleNameString.ToEnum and
 * passes the remaining arguments unchanged. The class keeps no state, so results and any failures
 * come straight from the service call.
 */
using System.Collections.Generic;
using Torrozo.Jet.UI;
using Torrozo.Core.Util;
using Torrozo.Hestia.Common;
using Hestia.UI.ViewModel;

namespace Torrozo.Hestia.UI.ViewModel
{
    class UiRecipeManager : IUiRecipeManager
    {
        /// <summary>
        /// Returns the recipe content as the string the service sends.
        /// </summary>
        public string LoadRecipe(string chamId, string receipeName)
        {
            return UiApplication.Instance.WCF.Recipe.LoadRecipe(ModuleNameString.ToEnum(chamId), receipeName);
        }

        /// <summary>
        /// The service's pair of strings is returned as is.
        /// </summary>
        public System.Tuple<string, string> LoadRunTimeRecipeInfo(string chamId)
        {
            return UiApplication.Instance.WCF.Recipe.LoadRunTimeRecipeInfo(ModuleNameString.ToEnum(chamId));
        }

        /// <summary>
        /// includeUsedRecipe is passed through; this wrapper filters nothing itself.
        /// </summary>
        public IEnumerable<string> GetRecipes(string chamId, bool includeUsedRecipe)
        {
            return UiApplication.Instance.WCF.Recipe.GetRecipes(ModuleNameString.ToEnum(chamId), includeUsedRecipe);
        }

        /// <summary>
        /// The bool result is the service's own success value.
        /// </summary>
        public bool DeleteRecipe(string chamId, string recipeName)
        {
            return UiApplication.Instance.WCF.Recipe.DeleteRecipe(ModuleNameString.ToEnum(chamId), recipeName);
        }

        /// <summary>
        /// SaveAsRecipe and SaveRecipe reach two separate service calls with the same arguments, so
        /// the difference between them lies in the service.
        /// </summary>
        public bool SaveAsRecipe(string chamId, string recipeName, string recipeContent)
        {
            return UiApplication.Instance.WCF.Recipe.SaveAsRecipe(ModuleNameString.ToEnum(chamId), recipeName, recipeContent);
        }

        public bool SaveRecipe(string chamId, string recipeName, string recipeContent)
        {
            return UiApplication.Instance.WCF.Recipe.SaveRecipe(ModuleNameString.ToEnum(chamId), recipeName, recipeContent);
        }

        public bool RenameRecipe(string chamId, string oldName, string newName)
        {
            return UiApplication.Instance.WCF.Recipe.RenameRecipe(ModuleNameString.ToEnum(chamId), oldName, newName);
        }

        /// <summary>
        /// Folder creation, deletion and renaming are addressed per chamber, like recipes.
        /// </summary>
        public bool CreateFolder(string chamId, string folderName)
        {
            return UiApplication.Instance.WCF.Recipe.CreateFolder(ModuleNameString.ToEnum(chamId), folderName);
        }

        public bool DeleteFolder(string chamId, string foldName)
        {
            return UiApplication.Instance.WCF.Recipe.DeleteFolder(ModuleNameString.ToEnum(chamId), foldName);
        }

        /// <summary>
        /// Returns the recipe list as XML text rather than as the string sequence that GetRecipes
        /// gives.
        /// </summary>
        public string GetXmlRecipeList(string chamId, bool includingUsedRecipe)
        {
            return UiApplication.Instance.WCF.Recipe.GetXmlRecipeList(ModuleNameString.ToEnum(chamId), includingUsedRecipe);
        }

        public bool RenameFolder(string chamId, string oldName, string newName)
        {
            return UiApplication.Instance.WCF.Recipe.RenameFolder(ModuleNameString.ToEnum(chamId), oldName, newName);
        }

        /// <summary>
        /// The format XML and the template are both fetched per chamber, with no caching here.
        /// </summary>
        public string GetRecipeFormatXml(string chamId)
        {
            return UiApplication.Instance.WCF.Recipe.GetRecipeFormatXml(ModuleNameString.ToEnum(chamId));
        }

        public string GetRecipeTemplate(string chamId)
        {
            return UiApplication.Instance.WCF.Recipe.GetRecipeTemplate(ModuleNameString.ToEnum(chamId));
        }

    }
}
