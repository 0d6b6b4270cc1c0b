/*
 * Tests the data log and recipe monitor view models against the RT fixture. A started recipe run
 * is listed, queried and loaded into the chart table. Each poll of real-time data appends one
 * chart row. The data element list drops or keeps the RF position and reflect power entries
 * according to the two RF config flags. Where a view model reaches the chart through the UI
 * dispatcher, the test makes the same calls directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Jet.UI;
using Xunit;

namespace Torrozo.Tests.Hestia
{
    [Collection("RT")]
    public class DataLogTests
    {
        private readonly RtFixture _rt;

        public DataLogTests(RtFixture rt)
        {
            _rt = rt;
        }

        /// <summary>
        /// UpdateData reaches the chart through Application.Current.Dispatcher, which can't load
        /// here; its calls are made as it makes them.
        /// </summary>
        [Fact]
        public void RecipeRunIsListedQueriedAndLoadedIntoTheChart()
        {
            // The one-second margins on both sides put the run's start inside the window that both
            // lists are queried with.
            DateTime from = DateTime.Now.AddSeconds(-1);
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.START_RECIPE.ToString(), "DataLogTestRecipe", "");
            DateTime to = DateTime.Now.AddSeconds(1);
            var vm = new DataLogViewModel();

            vm.UpdateRecipeList(from, to);
            vm.UpdateDataLogList(from, to, "DataLogTest");
            // Exactly one run may match the filter in the window, and its guid is what the history
            // query below reads.
            DataLogItem run = Assert.Single(vm.DataLogList);
            var columns = vm.GetDataElements("en-US");
            vm.ProcessChartData.UpdateColumns(columns);
            var items = UiApplication.Instance.WCF.Query.GetHistoryData(columns.Keys.ToList(), run.RecipeRunGuid);
            vm.ProcessChartData.SetInfo(run.DataLogName);
            vm.ProcessChartData.UpdateData(items);

            Assert.Contains("DataLogTestRecipe", vm.RecipeList);
            Assert.Equal(300.0, Assert.Single(vm.ProcessChartData.Data.Rows.Cast<System.Data.DataRow>())["RF Forward Power"]);
        }

        /// <summary>
        /// RecipeMonitorViewModel.Poll's calls, as it makes them on each tick: the rows are kept
        /// while the columns stay the same.
        /// </summary>
        [Fact]
        public void RealTimeDataAppendsARowOnEachPoll()
        {
            var vm = new RecipeMonitorViewModel();

            for (int i = 0; i < 2; i++)
            {
                var columns = vm.GetDataElements("en-US");
                vm.ProcessChartData.UpdateColumns(columns);
                // Two passes give two rows, and Rows[1] below is the row from the second poll.
                vm.ProcessChartData.AppendData(UiApplication.Instance.WCF.Query.PollData(columns.Keys.ToList()));
            }

            Assert.Equal(2, vm.ProcessChartData.Data.Rows.Count);
            Assert.Equal(25.0, vm.ProcessChartData.Data.Rows[1]["Electrode Temperature"]);
        }

        [Fact]
        public void DataElementsFollowTheRfConfigFlags()
        {
            const string c1 = "System.IoRf.Rf.RFMatchPositionC1Feedback", reflect = "System.IoRf.Rf.RFReflectPower";
            var vm = new DataLogViewModel();

            // GetDataElements is called after each change of the flags, so each result shows the
            // flags in force at that call.
            SetRfFlags(false);
            var dropped = vm.GetDataElements("en-US");
            SetRfFlags(true);
            var kept = vm.GetDataElements("en-US");

            Assert.False(dropped.ContainsKey(c1) || dropped.ContainsKey(reflect));
            Assert.True(kept.ContainsKey(c1) && kept.ContainsKey(reflect));
        }

        private void SetRfFlags(bool enable)
        {
            // Both flags stay at the last value set, which is true at the end of the test, on the
            // server shared by the collection's tests.
            _rt.Server.State.SetConfig("RfConfig_EnableC1C2Position", enable);
            _rt.Server.State.SetConfig("RfConfig_EnableReflectPower", enable);
        }
    }
}
