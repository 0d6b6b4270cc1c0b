/*
 * The contract for the runtime's recipe store, kept per module. Each call names a ModuleName and
 * acts on recipes or folders by name, with recipe content passed as a whole string. The bool
 * results report whether a change succeeded. The format XML and the template come from the same
 * service, one for each module.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Torrozo.Hestia.Common.Interface
{
    /// <summary>
    /// The recipes that the runtime keeps for each module, with their folders, format and template.
    /// </summary>
    [ServiceContract]
    public interface IRecipeService
    {
        [OperationContract]
        string LoadRecipe(ModuleName module, string recipeName);

        /// <summary>
        /// Gives back two strings as a pair, read through Item1 and Item2.
        /// </summary>
        [OperationContract]
        Tuple<string, string> LoadRunTimeRecipeInfo(ModuleName module);

        /// <summary>
        /// includeUsedRecipe decides whether recipes that are in use appear in the list.
        /// </summary>
        [OperationContract]
        IEnumerable<string> GetRecipes(ModuleName module, bool includeUsedRecipe);

        /// <summary>
        /// Takes the same two arguments as GetRecipes but returns the list as a single XML string.
        /// </summary>
        [OperationContract]
        string GetXmlRecipeList(ModuleName module, bool includeUsedRecipe);

        [OperationContract]
        string GetRecipeByBarcode(ModuleName module, string barcode);

        [OperationContract]
        bool DeleteRecipe(ModuleName module, string recipeName);

        [OperationContract]
        bool SaveAsRecipe(ModuleName module, string recipeName, string recipeContent);

        /// <summary>
        /// SaveRecipe and SaveAsRecipe both take the recipe's full content as text, not a change to
        /// it.
        /// </summary>
        [OperationContract]
        bool SaveRecipe(ModuleName module, string recipeName, string recipeContent);

        [OperationContract]
        bool RenameRecipe(ModuleName module, string oldName, string newName);

        [OperationContract]
        bool CreateFolder(ModuleName module, string folderName);

        [OperationContract]
        bool DeleteFolder(ModuleName module, string folderName);

        [OperationContract]
        bool RenameFolder(ModuleName module, string oldName, string newName);

        [OperationContract]
        string GetRecipeFormatXml(ModuleName module);

        [OperationContract]
        string GetRecipeTemplate(ModuleName module);
    }
}
