using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Hestia.UI.ViewModel;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;
using Xunit;

namespace Torrozo.Tests.Recipe
{
    /// <summary>
    /// The recipe editor's calls as PMRecipeEditor makes them, with the names its menus build
    /// from the tree's tags, against the RT's recipe store.
    /// </summary>
    [Collection("RT")]
    public class RecipeEditorViewModelTests
    {
        private readonly RecipeEditorViewModel _vm = new RecipeEditorViewModel(new UiRecipeManager(), ModuleName.PM.ToString());

        private readonly RtFixture _rt;

        public RecipeEditorViewModelTests(RtFixture rt)
        {
            _rt = rt;
        }

        [Fact]
        public void TheBarcodeFlagFollowsTheRtConfig()
        {
            _rt.Server.State.SetConfig("BarcodeConfig_EnableBarcode", true);
            try
            {
                // What PMRecipeEditor calls before it lays out the barcode row.
                _vm.UpdateAllConfig();
                Assert.True(_vm.IsBarcodeEnabled);
            }
            finally
            {
                _rt.Server.State.SetConfig("BarcodeConfig_EnableBarcode", false);
            }
        }

        private List<string> ListedNames()
        {
            return XElement.Parse(_vm.GetXmlRecipeList()).Descendants().Select(e => (string)e.Attribute("Name")).ToList();
        }

        [Fact]
        public void ANewRecipeFromTheTemplateIsListedInANewFolder()
        {
            // At the root the menus send "\" + "\" + name; in a folder, the folder's tag + "\" + name.
            Assert.True(_vm.CreateFolder(@"\\New"));
            Assert.True(_vm.SaveAsRecipe(@"New\A", _vm.RecipeTemplate));

            var folder = XElement.Parse(_vm.GetXmlRecipeList()).Elements("Folder").Single(f => (string)f.Attribute("Name") == "New");
            Assert.Equal(@"New\A", (string)folder.Element("File").Attribute("Name"));
            Assert.Equal(_vm.RecipeTemplate, _vm.LoadRecipe(@"New\A"));
        }

        [Fact]
        public void SaveAsCopiesTheStoredRecipe()
        {
            Assert.True(_vm.SaveAsRecipe("Copy", _vm.LoadRecipe("Standard")));

            Assert.Equal(_vm.LoadRecipe("Standard"), _vm.LoadRecipe("Copy"));
        }

        [Fact]
        public void ATopLevelRecipeIsRenamedToTheBareName()
        {
            _vm.SaveAsRecipe(@"\\Old", _vm.RecipeTemplate);

            Assert.True(_vm.RenameRecipe("Old", "Renamed"));

            Assert.Contains("Renamed", ListedNames());
            Assert.DoesNotContain("Old", ListedNames());
        }

        [Fact]
        public void ADeletedRecipeLeavesTheList()
        {
            _vm.SaveAsRecipe(@"\\Gone", _vm.RecipeTemplate);

            Assert.True(_vm.DeleteRecipe("Gone"));

            Assert.DoesNotContain("Gone", ListedNames());
        }

        [Fact]
        public void AFolderIsRenamedAndDeletedWithItsRecipes()
        {
            _vm.CreateFolder(@"\\Folder1");
            _vm.SaveAsRecipe(@"Folder1\A", _vm.RecipeTemplate);

            // A top-level folder is renamed to "\" + the new name.
            Assert.True(_vm.RenameFolder("Folder1", @"\Folder2"));
            Assert.Contains(@"Folder2\A", ListedNames());

            Assert.True(_vm.DeleteFolder("Folder2"));
            Assert.DoesNotContain(ListedNames(), n => n.StartsWith("Folder"));
        }

        /// <summary>
        /// Import reads the file and picks the name in dialogs; this rewrites the version as it does.
        /// </summary>
        [Fact]
        public void AnImportedRecipeTakesTheTemplatesRecipeVersion()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<TableRecipeData RecipeVersion=\"0\"><Step StepNo=\"1\" /></TableRecipeData>");
            xml.DocumentElement.SetAttribute("RecipeVersion", _vm.RecipeVersion());

            Assert.True(_vm.SaveAsRecipe(@"\\Imported", xml.OuterXml));

            Assert.Equal("1", (string)XDocument.Parse(_vm.LoadRecipe("Imported")).Root.Attribute("RecipeVersion"));
        }
    }
}
