/*
 * Client of the runtime's recipe service. Each method wraps one service call in Invoke and hands
 * back the value that the call stored. A failed or unreached call looks the same to the caller as
 * the runtime answering null or false.
 */
namespace Torrozo.Hestia.UI.WCF
{
    using System;
    using System.Collections.Generic;
    using Torrozo.Core.WCF;
    using Torrozo.Hestia.Common;
    using Torrozo.Hestia.Common.Interface;

    /// <summary>
    /// Each method hands its call to Invoke and returns whatever the delegate stored, so a result
    /// is null (or false) whenever Invoke returns without the delegate completing.
    /// </summary>
    public class RecipeServiceClient : ServiceClientWrapper<IRecipeService>, IRecipeService
    {
        /// <summary>
        /// The two names go to the wrapper base, which uses them to find the service; the calls
        /// below depend on it.
        /// </summary>
        public RecipeServiceClient()
            : base("Client_IRecipeService", "RecipeService")
        {
        }

        public string LoadRecipe(ModuleName module, string recipeName)
        {
            // The result is read right after Invoke returns, so it reflects the service's answer
            // only if Invoke runs the delegate before returning.
            string result = null;
            Invoke(svc => { result = svc.LoadRecipe(module, recipeName); });
            return result;
        }

        public Tuple<string, string> LoadRunTimeRecipeInfo(ModuleName module)
        {
            // Null here covers both a runtime with no run-time recipe info to give and a call that
            // did not complete.
            Tuple<string, string> result = null;
            Invoke(svc => { result = svc.LoadRunTimeRecipeInfo(module); });
            return result;
        }

        public IEnumerable<string> GetRecipes(ModuleName module, bool includeUsedRecipe)
        {
            // When the call does not complete, the caller gets null, not an empty sequence, so it
            // has to check before enumerating.
            IEnumerable<string> result = null;
            Invoke(svc => { result = svc.GetRecipes(module, includeUsedRecipe); });
            return result;
        }

        public string GetXmlRecipeList(ModuleName module, bool includeUsedRecipe)
        {
            string result = null;
            Invoke(svc => { result = svc.GetXmlRecipeList(module, includeUsedRecipe); });
            return result;
        }

        public string GetRecipeByBarcode(ModuleName module, string barcode)
        {
            // IUiRecipeManager has no barcode lookup, so the recipe editor view model cannot reach
            // this call through that interface.
            string result = null;
            Invoke(svc => { result = svc.GetRecipeByBarcode(module, barcode); });
            return result;
        }

        public bool DeleteRecipe(ModuleName module, string recipeName)
        {
            // False means either that the runtime refused the delete or that the call did not
            // complete; nothing here tells the two apart.
            bool result = false;
            Invoke(svc => { result = svc.DeleteRecipe(module, recipeName); });
            return result;
        }

        public bool SaveAsRecipe(ModuleName module, string recipeName, string recipeContent)
        {
            bool result = false;
            Invoke(svc => { result = svc.SaveAsRecipe(module, recipeName, recipeContent); });
            return result;
        }

        public bool SaveRecipe(ModuleName module, string recipeName, string recipeContent)
        {
            // The same rule holds for each bool method below: a false result does not show whether
            // the runtime said no or the call never ran.
            bool result = false;
            Invoke(svc => { result = svc.SaveRecipe(module, recipeName, recipeContent); });
            return result;
        }

        public bool RenameRecipe(ModuleName module, string oldName, string newName)
        {
            bool result = false;
            Invoke(svc => { result = svc.RenameRecipe(module, oldName, newName); });
            return result;
        }

        public bool CreateFolder(ModuleName module, string folderName)
        {
            bool result = false;
            Invoke(svc => { result = svc.CreateFolder(module, folderName); });
            return result;
        }

        public bool DeleteFolder(ModuleName module, string folderName)
        {
            bool result = false;
            Invoke(svc => { result = svc.DeleteFolder(module, folderName); });
            return result;
        }

        public bool RenameFolder(ModuleName module, string oldName, string newName)
        {
            bool result = false;
            Invoke(svc => { result = svc.RenameFolder(module, oldName, newName); });
            return result;
        }

        public string GetRecipeFormatXml(ModuleName module)
        {
            string result = null;
            Invoke(svc => { result = svc.GetRecipeFormatXml(module); });
            return result;
        }

        public string GetRecipeTemplate(ModuleName module)
        {
            string result = null;
            Invoke(svc => { result = svc.GetRecipeTemplate(module); });
            return result;
        }
    }
}
