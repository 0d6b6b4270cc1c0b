/*
 * Tests the magazine recipe and TM parameter view models against the RT fixture. Edits are made on
 * a MagazineXmlHelper and the whole XML is uploaded in one operation. The server's copy must then
 * equal it, and a new view model builds its recipe list and selection from it. Failed copy and
 * slot edits must leave the XML unchanged. A position move drives a motor placed in the server's
 * data, and a parameter set point and a recipe refresh are checked.
 */
using System.Linq;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    /// <summary>
    /// The magazine recipe commands open dialogs and message boxes, which WPF-less Mono can't
    /// load; so the edits are made on MagazineXmlHelper and uploaded as the view model does.
    /// </summary>
    [Collection("RT")]
    public class TMMagazineAndParameterTests
    {
        private const string OneRecipe = "<MagazineConfig><MagazineType Id=\"a\" Name=\"Wafer 6\" Slot=\"1\" /></MagazineConfig>";

        private readonly RtFixture _rt;

        public TMMagazineAndParameterTests(RtFixture rt)
        {
            _rt = rt;
        }

        [Fact]
        public void EditsGoUpAsTheWholeXmlAndTheListIsBuiltFromIt()
        {
            // The server's XML is set first, so the helper starts from this config and not from
            // one an earlier test uploaded.
            _rt.Server.State.MagazineXml = OneRecipe;
            var xml = new MagazineXmlHelper();
            xml.Init(UiApplication.Instance.WCF.Query.GetMagazineConfig());
            string message;
            Assert.True(xml.Add("b", "Wafer 8", "", 1, out message));
            Assert.True(xml.Update("b", "Wafer 8 inch", out message));
            Assert.True(xml.Copy("a", "c", out message));
            Assert.True(xml.UpdateProductInfo("c", "Slot", "25", out message));
            Assert.True(xml.UpdateProductInfo("c", "PushBarInPosition", "12.5", out message));
            // After the delete, b and c are left in that order, which is the order the view
            // model's list shows below.
            Assert.True(xml.Delete("a", out message));
            WcfClient.Instance.InvokeService_DoOperation(RtOperation.MagazineConfigUpload.ToString(), xml.GetContent());
            Assert.Equal(xml.GetContent(), _rt.Server.State.MagazineXml);

            var vm = new TMMagazineRecipeViewModel();

            // The copy is named after its source with " Copy" added, so c shows as "Wafer 6 Copy".
            Assert.Equal(new[] { "Wafer 8 inch", "Wafer 6 Copy" }, vm.MagazineRecipes.Select(r => r.DisplayName));
            Assert.Same(vm.MagazineRecipes[0], vm.CurrentNodeSelection);
            // The first recipe is selected, and the same object is the set point being edited.
            Assert.Same(vm.CurrentNodeSelection, vm.NodeSetPoint);
            Assert.Equal(25, vm.MagazineRecipes[1].Slot);
            Assert.Equal("12.5", vm.MagazineRecipes[1].Items["PushBarInPosition"]);

            // The selected recipe is gone on the RT: the refresh selects the first one left.
            _rt.Server.State.MagazineXml = OneRecipe;
            vm.UpdateMagazineList();
            Assert.Equal("Wafer 6", vm.CurrentNodeSelection.DisplayName);
        }

        [Fact]
        public void FailedCopyOrSlotLeavesTheRecipesAsTheyWere()
        {
            var xml = new MagazineXmlHelper();
            xml.Init(OneRecipe);
            string before = xml.GetContent();
            string message;

            Assert.False(xml.Copy("missing", "b", out message));
            Assert.False(xml.Copy("a", "a", out message));
            // A slot of 2.5 is refused, while 25 was taken in the test above.
            Assert.False(xml.UpdateProductInfo("a", "Slot", "2.5", out message));

            Assert.Equal(before, xml.GetContent());
        }

        [Fact]
        public void PositionMoveTestMovesTheMotor()
        {
            var motor = new AITServoMotorData { DeviceName = "MotorPushBarIn" };
            _rt.Server.State.Data["Device.Platform.MotorPushBarIn"] = motor;
            _rt.Server.State.MagazineXml = OneRecipe;
            var vm = new TMMagazineRecipeViewModel();

            // The arguments are the device name, the operation and two numbers, and the motor ends
            // at 12.5, the last of them.
            vm.PosMoveTestCommand.Execute(new object[] { "MotorPushBarIn", "MoveTo", 5.0, 12.5 });

            Assert.Equal(12.5, motor.PositionFeedback);
        }

        [Fact]
        public void ParameterConfigSendsTheSetPoint()
        {
            var vm = new TMParameterConfigViewModel();
            vm.ConfigSetPoint.Tm.Speed = 42;

            vm.SetParameterConfigCommand.Execute("ConfigSetPoint.Tm.Speed");

            // The set point 42 arrives under the server key Tm_Speed and is stored as a double.
            Assert.Equal(42.0, _rt.Server.State.Config["Tm_Speed"]);
        }

        [Fact]
        public void ConfigRefreshFallsBackToTheFirstRecipeWhenTheSelectedOneIsGone()
        {
            var vm = new TMParameterConfigViewModel();
            // "Gone" is not among the recipes, so UpdateConfig replaces it with the first recipe.
            vm.RecipeSelection = "Gone";

            vm.UpdateConfig();

            Assert.Equal(vm.Recipes[0], vm.RecipeSelection);
        }
    }
}
