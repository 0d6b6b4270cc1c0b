/*
 * Tests the process and hardware config view models against the RT fixture's server state. A set
 * point sent by command comes back both in the feedback and in the server's config. A settings
 * file written with the view model's private node methods loads back into an equal set of values.
 * The reset command clears a counter and a device's statistics. Call reaches the private methods
 * by reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Torrozo.Hestia.UI.ViewModel;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    [Collection("RT")]
    public class ConfigViewModelTests
    {
        private readonly RtFixture _rt;

        public ConfigViewModelTests(RtFixture rt)
        {
            _rt = rt;
        }

        [Fact]
        public void ProcessSettingIsSetAndReadBack()
        {
            var vm = new ProcessConfigViewModel();
            vm.UpdateConfig();
            // Adding 1.5 to the feedback makes the set point differ from the current value, so the
            // asserts below pass only if the command sent it and the feedback took it up.
            vm.ConfigSetPoint.System.VentDelayTime = vm.ConfigFeedback.System.VentDelayTime + 1.5;

            vm.SetConfigCommand.Execute("x.System.VentDelayTime");

            Assert.Equal(vm.ConfigSetPoint.System.VentDelayTime, vm.ConfigFeedback.System.VentDelayTime);
            // The server keeps the value under System_VentDelayTime, with the group and the name
            // joined by an underscore.
            Assert.Equal(vm.ConfigSetPoint.System.VentDelayTime, _rt.Server.State.Config["System_VentDelayTime"]);
        }

        /// <summary>
        /// SaveAs and Load pick the file in a dialog; this writes and reads the file with their
        /// node code, in their loops.
        /// </summary>
        [Fact]
        public void ProcessSettingsFileIsWrittenAndLoadedBack()
        {
            var saved = new ProcessConfigViewModel();
            saved.UpdateConfig();
            saved.ConfigFeedback.ProcessConfig.PurgePumpPressure = 123.5;
            var xml = new XmlDocument();
            xml.LoadXml("<?xml version='1.0' encoding='utf-8'?><Torrozo><ProcessConfigs></ProcessConfigs></Torrozo>");
            foreach (var pair in saved.ConfigFeedback.GetValue())
                Call(saved, "CreateNode", xml, pair.Key, pair.Value.ToString());
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cfg");
            xml.Save(file);

            var loaded = new ProcessConfigViewModel();
            var read = new XmlDocument();
            read.Load(file);
            File.Delete(file);
            foreach (var pair in loaded.ConfigSetPoint.GetValue())
                loaded.ConfigSetPoint.Update(pair.Key, (string)Call(loaded, "GetNodeValue", read, pair.Key, pair.Value.ToString()));

            Assert.Equal(17, read.SelectNodes("Torrozo/ProcessConfigs/ProcessConfig").Count);
            // Comparing the full value sets checks that every key came through the file, the
            // changed PurgePumpPressure included.
            Assert.Equal(saved.ConfigFeedback.GetValue(), loaded.ConfigSetPoint.GetValue());
        }

        [Fact]
        public void HardwareResetZeroesTheCounterAndTheDeviceStatistics()
        {
            _rt.Server.State.SetConfig("System_TotalBatchCount", 7);
            var vm = new HardwareConfigViewModel();

            // The same command takes a config key or a device name, so one test covers both the
            // counter and the RfGenerator statistics.
            vm.ResetCommand.Execute("System_TotalBatchCount");
            vm.ResetCommand.Execute("RfGenerator");

            Assert.Equal(0, vm.ConfigFeedBack.System.TotalBatchCount);
            Assert.False(string.IsNullOrEmpty(vm.ConfigFeedBack.System.TotalBatchCountResetTime));
            Assert.NotNull(((Torrozo.Core.Common.DeviceData.AITStatisticsData)_rt.Server.State.Data["Device.System.RfGenerator"]).LastResetTime);
        }

        private static object Call(object target, string method, params object[] args)
        {
            // Only non-public instance methods of the runtime type are searched. For a name that
            // isn't found, GetMethod gives null and Invoke then throws.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }
    }
}
