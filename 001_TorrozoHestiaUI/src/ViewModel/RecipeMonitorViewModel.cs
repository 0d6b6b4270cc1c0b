/*
 * Feeds a process-data chart. Each poll rebuilds the chart's columns from the monitored items that
 * the current configuration leaves enabled, then queries the service for those keys' values and
 * appends them. The culture reported by the application decides which of the two display names is
 * used for the columns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torrozo.Jet.UI;
using Torrozo.Core.Util;
using Torrozo.Core.UI.ControlDataContext;

namespace Torrozo.Hestia.UI.ViewModel
{
    class RecipeMonitorViewModel : UIViewModelBase
    {
        public ProcessDataChartDataItem ProcessChartData { get; set; }

        private string _culture = "en-US";
        public RecipeMonitorViewModel() : base("RecipeMonitorViewModel")
        {
            ProcessChartData = new ProcessDataChartDataItem(300 * 60);
            UiApplication.Instance.CultureChanged += CultureChanged;
            // These keys are the gas, RF and pressure-control settings that the base class's
            // GetDataElements reads to filter items, so UpdateAllConfig polls exactly these
            // values.
            SCLocal.SetKeys(new List<string>()
            {
                "GasLineConfig_Gas1Enable",
                "GasLineConfig_Gas1Name",
                "GasLineConfig_Gas2Enable",
                "GasLineConfig_Gas2Name",
                "GasLineConfig_Gas3Enable",
                "GasLineConfig_Gas3Name",
                "GasLineConfig_Gas4Enable",
                "GasLineConfig_Gas4Name",
                "GasLineConfig_Gas5Enable",
                "GasLineConfig_Gas5Name",
                "RfConfig_EnablePulsingFunction",
                "RfConfig_EnableC1C2Position",
                "RfConfig_EnableReflectPower",
                "PressureControlConfig_EnableThrottleValve",
                "PressureControlConfig_PumpEnableN2Pressure",
                "PressureControlConfig_PumpEnableWaterFlow",
            });
        }

        private void CultureChanged(string s)
        {
            // Only stored here; the columns pick up the new culture at the next Poll.
            _culture = s;
        }

        protected override void Poll()
        {
            var keys = new List<string>();
            // Dispatcher.Invoke is synchronous, so keys is filled on the UI thread before the
            // query below reads it, and the query uses the same key set as the columns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dict = GetDataElements(_culture);
                keys = dict.Keys.ToList();
                ProcessChartData.UpdateColumns(dict);
            });


            // The service query runs off the UI thread so it does not block the view; only the
            // append goes back through the dispatcher.
            var result = UiApplication.Instance.WCF.Query.PollData(keys);
            Application.Current.Dispatcher.Invoke(() =>
            {
                ProcessChartData.AppendData(result);
            });
        }
    }
}
