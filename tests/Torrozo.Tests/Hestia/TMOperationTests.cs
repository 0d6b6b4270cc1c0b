/*
 * Drives the TM manual and auto operation view models against the shared RT and checks what the
 * RT's state records: the magazine type applied from the manual screen, the platform's auto-mode
 * output toggled from the auto screen, and the upload sent before any selection. All tests in the
 * RT collection share one server, so tests that change its magazine XML save it first and put it
 * back in finally.
 */
using System.Linq;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    [Collection("RT")]
    public class TMOperationTests
    {
        private readonly RtFixture _rt;

        public TMOperationTests(RtFixture rt)
        {
            _rt = rt;
            // Every test here needs a live connection, so the constructor polls for up to five
            // seconds while the client may still be registering.
            Assert.True(RtFixture.WaitFor(() => WcfClient.Instance.IsConnectedWithRT));
        }

        [Fact]
        public void AppliedCarrierTypeBecomesTheRtsCurrentMagazine()
        {
            string seed = _rt.Server.State.MagazineXml;
            try
            {
                var vm = new TMManualOperationViewModel();
                vm.UpdateMagazine("");
                // The seeded magazine XML lists these two types in this order, with the first one
                // current.
                Assert.Equal(new[] { "Magazine 25", "Magazine 13" }, vm.Magazines.Select(m => m.Name));
                Assert.Equal("Magazine 25", vm.MagazineTypeSelection.Name);

                vm.MagazineTypeSelection = vm.Magazines[1];
                // Applying the second type must round-trip: when the config is read back from the
                // RT, that type's id is current and there are still two types, so applying changes
                // the current type without adding one.
                vm.UpdateMagazineTypeCommand.Execute(null);

                var helper = new MagazineXmlHelper();
                helper.Init(UiApplication.Instance.WCF.Query.GetMagazineConfig());
                Assert.Equal(vm.Magazines[1].Id, helper.GetCurrentMagazineId());
                Assert.Equal(2, helper.GetAllMagazineType().Count);
            }
            finally
            {
                _rt.Server.State.MagazineXml = seed;
            }
        }

        [Fact]
        public void AutoModeRequestTogglesThePlatformOutput()
        {
            var vm = new TMAutoOperationViewModel();
            var platform = (AITTransferPlatformData)_rt.Server.State.Data["Device.Platform.platform"];

            // SetAutoCommand toggles rather than sets, so the first run turns the platform output
            // on and the second run below turns it off.
            vm.SetAutoCommand.Execute(null);
            Assert.True(platform.DO_TM_Ask_auto_model);

            // TransferData is updated only while the view model's timer polls, so the timer stays
            // on just long enough to see the flag reach the client.
            vm.EnableTimer(true);
            Assert.True(RtFixture.WaitFor(() => vm.TransferData.DO_TM_Ask_auto_model));
            vm.EnableTimer(false);

            vm.SetAutoCommand.Execute(null);
            Assert.False(platform.DO_TM_Ask_auto_model);
        }

        [Fact]
        public void UploadBeforeAnySelectionSendsTheEmptyDefaultItem()
        {
            string seed = _rt.Server.State.MagazineXml;
            try
            {
                var vm = new TMAutoOperationViewModel();
                vm.RecipeUploadCommand.Execute(null);

                // Operations records each call the RT receives as a name paired with its argument
                // array, and the last entry is this upload.
                var upload = _rt.Server.State.Operations.Last();
                Assert.Equal("TM_OPERATION", upload.Item1);
                // With nothing selected, the upload carries an empty MagazineConfig element and a
                // null last argument.
                Assert.Equal(new object[] { "platform", "SET_POINT", "<MagazineConfig />", null }, upload.Item2);
            }
            finally
            {
                _rt.Server.State.MagazineXml = seed;
            }
        }
    }
}
