/*
 * Loads the RT's stored Standard recipe into the table view model through the recipe editor view
 * model, edits one step value and saves the table's content back. Along the way it checks
 * validation, and it checks that saving keeps attributes the table left alone while recording the
 * table's user.
 */
using System.Linq;
using System.Xml.Linq;
using Hestia.UI.ViewModel;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.UI.RecipeEditor.ViewModel;
using Xunit;

namespace Torrozo.Tests.Recipe
{
    [Collection("RT")]
    public class RecipeEditorControlViewModelTests
    {
        /// <summary>
        /// The fixture is taken only so the RT runs and the program is connected; no member of it
        /// is used.
        /// </summary>
        public RecipeEditorControlViewModelTests(RtFixture rt)
        {
        }

        /// <summary>
        /// Opening a recipe of the tree and saving it, as PMRecipeEditor does with its table.
        /// </summary>
        [Fact]
        public void TheTableEditsTheStepValuesOfARecipeFromTheRtAndGivesItBackForSaving()
        {
            var vm = new RecipeEditorViewModel(new UiRecipeManager(), ModuleName.PM.ToString());
            var table = new RecipeEditorControlViewModel();
            table.User = "admin";
            vm.CurrentRecipeName = "Standard";
            table.LoadRecipe(vm.RecipeFormat, vm.LoadRecipe(vm.CurrentRecipeName), -1);

            var rfPower = table.Rows.Single(r => r.DisplayName == "RF Power (W)");
            Assert.Equal(3, table.StepCount);
            // Each row holds one string per step, so RF Power has three values, with 300 in the
            // second step.
            Assert.Equal(new[] { "0", "300", "0" }, rfPower.Values);
            Assert.False(table.IsModified);
            Assert.Empty(table.Errors);

            // Writing into a row's Values marks the table modified and revalidates at once: 1500
            // exceeds the 0 to 1000 range, and the error counts steps from one, so index 1 is
            // reported as step 2.
            rfPower.Values[1] = "1500";
            Assert.True(table.IsModified);
            Assert.Equal("Step 2, RF Power (W): \"1500\" is not a number from 0 to 1000.", Assert.Single(table.Errors));
            rfPower.Values[1] = "450";
            Assert.Empty(table.Errors);

            // The saved XML keeps attributes the table never changed, such as the step name and
            // the barcode, and adds the table's User as LastModifiedBy.
            Assert.True(vm.SaveRecipe(vm.CurrentRecipeName, table.GetRecipeContentString()));
            var saved = XDocument.Parse(vm.LoadRecipe(vm.CurrentRecipeName)).Root;
            var step = saved.Elements("Step").ElementAt(1);
            Assert.Equal("450", (string)step.Attribute("RfPower"));
            Assert.Equal("Process", (string)step.Attribute("StepName"));
            Assert.Equal("STD-001", (string)saved.Attribute("Barcode"));
            Assert.Equal("admin", (string)saved.Attribute("LastModifiedBy"));
        }
    }
}
