/*
 * Drives a history view: it loads recipe names and data-log entries for a time range through the
 * WCF query service, then fills a process-data chart for one chosen log. The chart's columns come
 * from GetDataElements with the current UI culture, and the keys of those columns are reused as
 * the query for the history samples, so columns must be built before data is fetched. Chart work
 * runs on the WPF dispatcher, and the service query sits between those dispatcher calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Torrozo.Core.UI.ControlDataContext;
using Torrozo.Core.Util;
using Torrozo.Jet.UI;
using System.Windows;
using Torrozo.Hestia.Common;

namespace Torrozo.Hestia.UI.ViewModel
{
    class DataLogViewModel : UIViewModelBase
    {
        public ProcessDataChartDataItem ProcessChartData { get; set; }

        public ObservableCollection<string> RecipeList { get; set; }

        public List<DataLogItem> DataLogList { get; set; }

        public class DbSusceptorDetails
        {
            public string Time { get; set; }

            public string ItemType { get; set; }

            public string ItemData { get; set; }

            public string ItemDescription { get; set; }


        }
        /// <summary>
        /// Kept in step with the application's culture by CultureChanged and passed to
        /// GetDataElements, so column labels follow the language in force when UpdateData runs.
        /// </summary>
        private string _culture = "en-US";

        public DataLogViewModel()
            : base("DataLogViewModel")
        {




            ProcessChartData = new ProcessDataChartDataItem(60000);

            UiApplication.Instance.CultureChanged += CultureChanged;

            SCLocal.SetKeys(new List<string>
                {
                    "GasLineConfig_Gas1Enable","GasLineConfig_Gas1Name","GasLineConfig_Gas2Enable","GasLineConfig_Gas2Name","GasLineConfig_Gas3Enable","GasLineConfig_Gas3Name",
                    "GasLineConfig_Gas4Enable","GasLineConfig_Gas4Name","GasLineConfig_Gas5Enable","GasLineConfig_Gas5Name","RfConfig_EnablePulsingFunction",
                    "RfConfig_EnableC1C2Position","RfConfig_EnableReflectPower",
                    "PressureControlConfig_EnableThrottleValve","PressureControlConfig_PumpEnableN2Pressure","PressureControlConfig_PumpEnableWaterFlow"
                }
            );

        }

        private void CultureChanged(string s)
        {
            _culture = s;
        }


        /// <summary>
        /// A fresh collection replaces the old one, and a null answer from the service leaves an
        /// empty list rather than the previous recipes.
        /// </summary>
        public void UpdateRecipeList(DateTime from, DateTime to)
        {
            ObservableCollection<string> recipes = new ObservableCollection<string>();
            List<string> historyRecipeList = UiApplication.Instance.WCF.Query.GetHistoryRecipeList(from, to);
            if (historyRecipeList != null) historyRecipeList.ForEach(recipes.Add);
            RecipeList = recipes;
            // The list properties are plain auto-properties, so bindings only see a new value
            // through this explicit notification.
            InvokePropertyChanged("RecipeList");
        }

        public void UpdateDataLogList(DateTime from, DateTime to, string recipe)
        {

            DataLogList = UiApplication.Instance.WCF.Query.GetHistoryDataLogList(from, to, recipe);
            InvokePropertyChanged("DataLogList");

        }

        public void UpdateData(DataLogItem dataLog)
        {
            // A null selection empties the chart and skips both dispatcher calls and the service
            // query.
            if (dataLog == null)
            {
                ProcessChartData.ClearData();
                return;
            }
            List<string> keys = new List<string>();

            // Invoke is synchronous, so keys is filled before the history query below uses it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dataViews = GetDataElements(_culture);
                keys = dataViews.Keys.ToList();
                ProcessChartData.UpdateColumns(dataViews);
            });

            // Runs on the calling thread between the two dispatcher calls, asking only for the
            // keys of the columns just built.
            List<HistoryDataItem> dataItems = UiApplication.Instance.WCF.Query.GetHistoryData(keys, dataLog.RecipeRunGuid);


            Application.Current.Dispatcher.Invoke(() =>
            {
                ProcessChartData.SetInfo(dataLog.DataLogName);

                ProcessChartData.UpdateData(dataItems);

            });

        }
    }
}
