using System.Linq;
using System.Xml.Linq;
using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;
using Torrozo.UI.RecipeEditor.ViewModel;
using Xunit;

namespace Torrozo.Tests.Recipe
{
    [Collection("RT")]
    public class RecipeEditorControlViewModelTests
    {
        public RecipeEditorControlViewModelTests(RtFixture rt)
        {
        }

        [Fact]
        public void TheTableEditsTheStepValuesOfARecipeFromTheRtAndGivesItBackForSaving()
        {
            var recipe = UiApplication.Instance.WCF.Recipe;
            var table = new RecipeEditorControlViewModel();
            table.User = "admin";
            table.LoadRecipe(recipe.GetRecipeFormatXml(ModuleName.PM), recipe.LoadRecipe(ModuleName.PM, "Standard"), -1);

            var rfPower = table.Rows.Single(r => r.DisplayName == "RF Power (W)");
            Assert.Equal(3, table.StepCount);
            Assert.Equal(new[] { "0", "300", "0" }, rfPower.Values);
            Assert.False(table.IsModified);
            Assert.Empty(table.Errors);

            rfPower.Values[1] = "1500";
            Assert.True(table.IsModified);
            Assert.Equal("Step 2, RF Power (W): \"1500\" is not a number from 0 to 1000.", Assert.Single(table.Errors));
            rfPower.Values[1] = "450";
            Assert.Empty(table.Errors);

            Assert.True(recipe.SaveRecipe(ModuleName.PM, "Standard", table.GetRecipeContentString()));
            var saved = XDocument.Parse(recipe.LoadRecipe(ModuleName.PM, "Standard")).Root;
            var step = saved.Elements("Step").ElementAt(1);
            Assert.Equal("450", (string)step.Attribute("RfPower"));
            Assert.Equal("Process", (string)step.Attribute("StepName"));
            Assert.Equal("STD-001", (string)saved.Attribute("Barcode"));
            Assert.Equal("admin", (string)saved.Attribute("LastModifiedBy"));
        }
    }
}
