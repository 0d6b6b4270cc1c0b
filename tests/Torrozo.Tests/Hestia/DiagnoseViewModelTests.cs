using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Hestia.UI.Wcf;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    [Collection("RT")]
    public class DiagnoseViewModelTests
    {
        private readonly RtFixture _rt;

        public DiagnoseViewModelTests(RtFixture rt)
        {
            _rt = rt;
        }

        /// <summary>
        /// LeakCheck sends its values as a string[], which Mono's serializer can't write as the
        /// object[] of the call; they go here as an object[]. Abort and delete ask Yes/No in a
        /// message box; these are what Yes sends.
        /// </summary>
        [Fact]
        public void LeakCheckIsStartedListedAndDeleted()
        {
            var vm = new DiagnoseViewModel();
            WcfClient.Instance.InvokeService_DoOperation(RtOperation.RfLeakCheck, vm.LeakCheckPumpDownTimeSetPoint, vm.LeakCheckTimeSetPoint,
                vm.LeakCheckModeSetPoint, "True", "True", "True", "True", "True");
            Assert.Equal((int)PMState.LeakCheck, _rt.Server.State.Data["Chamber.PmStatus"]);

            vm.UpdateLeakCheckResult();
            var item = Assert.Single(vm.LeakCheckResultList);
            Assert.Equal("ChamberOnly", item.Mode);
            Assert.Equal(3, item.PumpDownTime);

            WcfClient.Instance.InvokeService_DoOperation(RtOperation.AbortLeakCheck);
            WcfClient.Instance.InvokeService_DoOperation(RtOperation.DeleteLeakCheckById, item.Id);
            vm.UpdateLeakCheckResult();
            Assert.Empty(vm.LeakCheckResultList);
            Assert.Equal((int)PMState.Idle, _rt.Server.State.Data["Chamber.PmStatus"]);
        }
    }
}
