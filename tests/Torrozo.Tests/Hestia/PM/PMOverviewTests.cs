/*
 * Tests subscription polling and config values through types that load without WPF, and the
 * start-recipe call on the RT fixture's server. Polling is seen in the property notices of a
 * hardware config view model fed a seeded sensor value. The subscription keys of the WPF view
 * models are read from their attributes by reflection. An SCValue is filled from the polled
 * config, and its GetValue is checked to be a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torrozo.Core.RT.SCCore;
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Hestia.PM
{
    /// <summary>
    /// PMOverviewViewModel holds WPF types (Visibility, Brush) and can't be made under Mono, so the
    /// polling is shown through HardwareConfigViewModel and the recipe run through the call that
    /// PMOverviewViewModel makes.
    /// </summary>
    [Collection("RT")]
    public class PMOverviewTests
    {
        private readonly RtFixture _rt;

        public PMOverviewTests(RtFixture rt)
        {
            _rt = rt;
        }

        [Fact]
        public void PollingSetsSubscribedPropertiesAndNotifiesAllButIgnoredOnes()
        {
            const string key = "System.IoPressureSensor.PressureSensorGas1.Feedback";
            object seeded;
            // The server's data is shared with polling threads, so it is changed under its locker.
            // The old value is kept for the finally block to put back.
            lock (_rt.Server.State.Locker)
            {
                _rt.Server.State.Data.TryGetValue(key, out seeded);
                _rt.Server.State.Data[key] = 2.5;
            }
            var vm = new HardwareConfigViewModel();
            var changed = new List<string>();
            // Notices can arrive while the test reads the list, so the handler and every read lock
            // it.
            vm.PropertyChanged += (s, e) => { lock (changed) changed.Add(e.PropertyName); };

            vm.EnableTimer(true);
            try
            {
                // A second notice means the first poll has raised all of its own.
                Assert.True(RtFixture.WaitFor(() => { lock (changed) return changed.Count(n => n == "Gas1Pressure") >= 2; }));
            }
            finally
            {
                vm.EnableTimer(false);
                lock (_rt.Server.State.Locker)
                {
                    _rt.Server.State.Data.Remove(key);
                    // Without a seeded value the key is only removed, which leaves the server's
                    // data as it was before the test.
                    if (seeded != null)
                        _rt.Server.State.Data[key] = seeded;
                }
            }

            Assert.Equal(2.5, vm.Gas1Pressure);
            lock (changed)
            {
                Assert.Contains("SetConfigCommand", changed);
                // Every property but the ignored ones is notified: a command property is,
                // ConfigFeedBack is not.
                Assert.DoesNotContain("ConfigFeedBack", changed);
            }
        }

        [Fact]
        public void IntSubscriptionGivesTheKeyOfTheEnumForm()
        {
            Func<Type, string, string> key = (type, name) =>
                type.GetProperty(name).GetCustomAttribute<SubscriptionAttribute>().Key;
            // By name: a typeof of either would load their WPF fields.
            var overview = typeof(UiApplication).Assembly.GetType("Hestia.UI.ViewModel.PMOverviewViewModel");
            var job = typeof(UiApplication).Assembly.GetType("Torrozo.Hestia.UI.ViewModel.SystemJobViewModel");

            Assert.Equal("Chamber.PmStatus", key(job, "PMStatus"));
            // Each property of PMOverviewViewModel must resolve to the same key string as the one
            // on SystemJobViewModel.
            Assert.Equal(key(overview, "PMStatus"), key(job, "PMStatus"));
            Assert.Equal("Device.System.VentValve", key(job, "VentValve"));
            Assert.Equal(key(overview, "VentValve"), key(job, "VentValve"));
        }

        [Fact]
        public void ConfigKeysFillTheirGroupsAndGetValueIsACopy()
        {
            var sc = new SCValue();
            sc.RetrieveAll();
            // The keys of sc are polled from the server's config, and the answers are written back
            // into the groups of sc.
            sc.Update(UiApplication.Instance.WCF.Query.PollConfig(sc.GetKeys()));

            var config = _rt.Server.State.Config;
            Assert.True(sc.GasLineConfig.Gas1Enable);
            Assert.False(sc.GasLineConfig.Gas5Enable);
            Assert.Equal(config["ProcessConfig_ElectrodeTemperatureCriticalDefault"], sc.ProcessConfig.ElectrodeTemperatureCriticalDefault);
            Assert.Equal(config["BarcodeConfig_MaxLotBarcodeCount"], sc.BarcodeConfig.MaxLotBarcodeCount);

            var values = sc.GetValue();
            sc.Update("GasLineConfig_Gas1Enable", "false");
            // values was taken before the update and still holds true, so GetValue gave a copy and
            // not the live values.
            Assert.Equal(true, values["GasLineConfig_Gas1Enable"]);
            Assert.Equal(false, sc.GetValue()["GasLineConfig_Gas1Enable"]);
        }

        [Fact]
        public void StartRecipeWithItsLotBarcodeRunsTheRecipeOnTheRt()
        {
            // The call of PMOverviewViewModel.RunRecipe.
            WcfClient.Instance.InvokeService_DoOperation(RtOperation.START_RECIPE.ToString(), "Etch\\Recipe1", "LOT1/LOT2");
            try
            {
                // The last operation the server received is this call, with its name and its two
                // string arguments as sent.
                var received = _rt.Server.State.Operations.Last();
                Assert.Equal("START_RECIPE", received.Item1);
                Assert.Equal(new object[] { "Etch\\Recipe1", "LOT1/LOT2" }, received.Item2);

                var values = UiApplication.Instance.WCF.Query.PollData(new[] { "Chamber.PmStatus", "System.SelectedPMRecipeName" });
                // After START_RECIPE the server reports a running step and the recipe name given.
                Assert.Equal((int)PMState.STEP_RUNNING, values["Chamber.PmStatus"]);
                Assert.Equal("Etch\\Recipe1", values["System.SelectedPMRecipeName"]);
            }
            finally
            {
                // STOP_RECIPE runs even when an assert fails, so later tests in the collection
                // don't start with a running recipe.
                WcfClient.Instance.InvokeService_DoOperation(RtOperation.STOP_RECIPE.ToString());
            }
        }
    }
}
