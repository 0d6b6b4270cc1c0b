using System.Xml;
using Torrozo.Hestia.UI.ViewModel;

namespace Hestia.UI.ViewModel
{
    /// <summary>
    /// View model of the PM recipe editor. It holds the name of the recipe open in the table and
    /// forwards every recipe and folder call to the recipe manager for its chamber. The barcode
    /// setting comes from the runtime's config on UpdateAllConfig.
    /// </summary>
    public class RecipeEditorViewModel : UIViewModelBase
    {
        private readonly IUiRecipeManager _recipeManager;
        private readonly string _chamId;
        private string _currentRecipeName;

        public RecipeEditorViewModel(IUiRecipeManager recipeManager, string chamId) : base("RecipeEditorViewModel")
        {
            _recipeManager = recipeManager;
            _chamId = chamId;
            // Registers the key that IsBarcodeEnabled reads.
            SCLocal.AddKey("BarcodeConfig_EnableBarcode");
        }

        /// <summary>
        /// The full name of the recipe open in the table, shown in the header.
        /// </summary>
        public string CurrentRecipeName
        {
            get { return _currentRecipeName; }
            set
            {
                _currentRecipeName = value;
                InvokePropertyChanged("CurrentRecipeName");
            }
        }

        /// <summary>
        /// The table layout of the chamber's recipes (TableRecipeFormat XML), read from the runtime.
        /// </summary>
        public string RecipeFormat
        {
            get { return _recipeManager.GetRecipeFormatXml(_chamId); }
        }

        /// <summary>
        /// The content a new recipe starts with, read from the runtime.
        /// </summary>
        public string RecipeTemplate
        {
            get { return _recipeManager.GetRecipeTemplate(_chamId); }
        }

        public bool IsBarcodeEnabled
        {
            get { return SCLocal.BarcodeConfig.EnableBarcode; }
        }

        /// <summary>
        /// The current recipe version: the RecipeVersion of the runtime's recipe template.
        /// </summary>
        public string RecipeVersion()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(RecipeTemplate);
            return doc.DocumentElement.GetAttribute("RecipeVersion");
        }

        public string GetXmlRecipeList()
        {
            return _recipeManager.GetXmlRecipeList(_chamId, false);
        }

        public string LoadRecipe(string recipeName)
        {
            return _recipeManager.LoadRecipe(_chamId, recipeName);
        }

        public bool SaveRecipe(string recipeName, string recipeContent)
        {
            return _recipeManager.SaveRecipe(_chamId, recipeName, recipeContent);
        }

        public bool SaveAsRecipe(string recipeName, string recipeContent)
        {
            return _recipeManager.SaveAsRecipe(_chamId, recipeName, recipeContent);
        }

        public bool RenameRecipe(string oldName, string newName)
        {
            return _recipeManager.RenameRecipe(_chamId, oldName, newName);
        }

        public bool DeleteRecipe(string recipeName)
        {
            return _recipeManager.DeleteRecipe(_chamId, recipeName);
        }

        public bool CreateFolder(string folderName)
        {
            return _recipeManager.CreateFolder(_chamId, folderName);
        }

        public bool DeleteFolder(string folderName)
        {
            return _recipeManager.DeleteFolder(_chamId, folderName);
        }

        public bool RenameFolder(string oldName, string newName)
        {
            return _recipeManager.RenameFolder(_chamId, oldName, newName);
        }
    }
}
