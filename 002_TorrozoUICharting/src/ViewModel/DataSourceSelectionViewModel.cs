/*
 * Lets the user pick chart data sources in two ways: from recipe runs found in a date range, or
 * from a chamber and a time span. The constructor fills the chamber lists and default ranges, then
 * starts Preload_Information, which queries susceptor runs on a background delegate and fills the
 * bound lists on the view's dispatcher. SearchRecipeHistoryCommand reruns that load with the
 * current filters. The two add commands build PostgreSqlDataSource objects from the database
 * channel names, pass them to CommonViewModel.AddDataSource and close the view. btBak and etBak
 * hold the last queried range, so filter choices are reset only when that range changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Torrozo.UI.Charting.Command;
using Torrozo.UI.Charting.Model;
using System.Windows.Threading;
using DataAnalysisControl.Core;
using Torrozo.UI.Charting.View;
using System.Collections.ObjectModel;
using Microsoft.Win32;
namespace Torrozo.UI.Charting.ViewModel
{
    /// <summary>
    /// Holds the dialog's search state as plain auto-properties, which raise no change
    /// notifications of their own.
    /// </summary>
    public class DataSourceSelectionViewModel : ChartingBaseViewModel
    {
        /// <summary>
        /// The dialog this model drives: its Dispatcher carries query results to the UI thread, its
        /// data grid supplies the selected runs, and Close ends the dialog.
        /// </summary>
        public DataSourceSelection _view;
        public DataSourceSelectionViewModel(DataSourceSelection view)
        {
            CommonViewModel = CommonViewModel.Instance;
            _view = view;

            RecipeSearch_ChamberList = new ObservableCollection<string>();
            // The '不限' (no limit) entry is put ahead of the recipe chamber names and is the
            // default selection; only display names are listed, and keys are recovered later by
            // matching the name.
            RecipeSearch_ChamberList.Add("不限");
            foreach (var kv in CONTEXT.GetRecipeChamberList())
                RecipeSearch_ChamberList.Add(kv.Value);

            RecipeSearch_SelectedChamber = "不限";

            TimeSearch_ChamberList = new ObservableCollection<string>();
            foreach (var kv in CONTEXT.GetChamberList())
                TimeSearch_ChamberList.Add(kv.Value);

            // First() throws InvalidOperationException when GetChamberList returns no entries, so
            // the constructor needs at least one chamber.
            TimeSearch_SelectedChamber = TimeSearch_ChamberList.First();
            RecipeSearch_UserDefinedIdList = new ObservableCollection<string>();
            RecipeSearch_RecipeNameList = new ObservableCollection<string>();
            RecipeSearch_SusceptorDescList = new ObservableCollection<string>();

            RecipeSearch_SusceptorData = new ObservableCollection<SusceptorDataModel>();

            // Recipe search defaults to seven days before today's midnight through today at
            // 23:59:59; each date picker and its time picker start from one value, and later only
            // the date part of one and the time part of the other are used.
            DateTime dt = DateTime.Now.Date - new TimeSpan(7, 0, 0, 0);
            RecipeSearch_BeginDate = dt;
            RecipeSearch_BeginTime = dt;

            // Time search starts at today's midnight and shares the same 23:59:59 end.
            dt = DateTime.Now.Date;
            TimeSearch_BeginDate = dt;
            TimeSearch_BeginTime = dt;

            dt = DateTime.Now.Date + new TimeSpan(23, 59, 59);
            RecipeSearch_EndDate = dt;
            RecipeSearch_EndTime = dt;

            TimeSearch_EndDate = dt;
            TimeSearch_EndTime = dt;

            // All three commands can always execute and ignore their command parameter.
            SearchRecipeHistoryCommand = new ChartingCommand(
             (o) => true,
             (o) => SearchRecipeHistory(o));

            AddDataSourceByRecipeCommand = new ChartingCommand(
             (o) => true,
             (o) => AddDataSource_ByRecipe(o));

            AddDataSourceByTimeCommand = new ChartingCommand(
             (o) => true,
             (o) => AddDataSource_ByTime(o));

            // Runs the first search with the defaults so the grid fills when the dialog opens; it
            // must come after every collection is created, because the background task uses them.
            Preload_Information();


        }
        public CommonViewModel CommonViewModel { get; private set; }
        public ICommand SearchRecipeHistoryCommand { get; set; }
        public ICommand AddDataSourceByRecipeCommand { get; set; }
        public ICommand AddDataSourceByTimeCommand { get; set; }
        public DateTime RecipeSearch_BeginDate { get; set; }
        public DateTime RecipeSearch_EndDate { get; set; }
        public DateTime RecipeSearch_BeginTime { get; set; }
        public DateTime RecipeSearch_EndTime { get; set; }
        public ObservableCollection<string> RecipeSearch_UserDefinedIdList { get; set; }
        public string RecipeSearch_SelectedUserDefinedId { get; set; }
        public ObservableCollection<string> RecipeSearch_SusceptorDescList { get; set; }
        public string RecipeSearch_SelectedSusceptorDesc { get; set; }
        public ObservableCollection<string> RecipeSearch_RecipeNameList { get; set; }
        public string RecipeSearch_SelectedRecipeName { get; set; }
        public ObservableCollection<string> RecipeSearch_ChamberList { get; set; }
        public string RecipeSearch_SelectedChamber { get; set; }
        public ObservableCollection<SusceptorDataModel> RecipeSearch_SusceptorData { get; set; }



        public DateTime TimeSearch_BeginDate { get; set; }
        public DateTime TimeSearch_EndDate { get; set; }
        public DateTime TimeSearch_BeginTime { get; set; }
        public DateTime TimeSearch_EndTime { get; set; }
        public ObservableCollection<string> TimeSearch_ChamberList { get; set; }
        public string TimeSearch_SelectedChamber { get; set; }

        /// <summary>
        /// Ticks of the begin and end of the last range applied on the UI thread; both start at 0,
        /// so the first load always counts as a new range.
        /// </summary>
        private long btBak;
        private long etBak;

        /// <summary>
        /// Queries susceptor runs for the recipe-search range and filters, then refreshes the grid
        /// and filter lists. The query runs through the delegate's BeginInvoke, so the caller
        /// returns at once; results are applied through Dispatcher.Invoke because the
        /// ObservableCollections are bound to the view.
        /// </summary>
        private void Preload_Information()
        {
            Action task = () =>
            {

                // The selected display name is mapped back to its key in GetChamberList; when no
                // value matches, chamber stays an empty string and is passed to the query as such.
                string chamber = "";
                foreach (var kv in CONTEXT.GetChamberList())
                {
                    if (kv.Value == this.RecipeSearch_SelectedChamber)
                    {
                        chamber = kv.Key;
                        break;
                    }
                }

                // The begin drops its seconds; the end keeps them, so the default end of 23:59:59
                // takes in runs started in the last minute.
                DateTime bt = new DateTime(RecipeSearch_BeginDate.Year, RecipeSearch_BeginDate.Month, RecipeSearch_BeginDate.Day
                    , RecipeSearch_BeginTime.Hour, RecipeSearch_BeginTime.Minute, 0);
                DateTime et = new DateTime(RecipeSearch_EndDate.Year, RecipeSearch_EndDate.Month, RecipeSearch_EndDate.Day
                    , RecipeSearch_EndTime.Hour, RecipeSearch_EndTime.Minute, RecipeSearch_EndTime.Second);

                // A new range clears the three selections before querying, so stale recipe,
                // susceptor or user ID filters don't narrow the new range; with an unchanged range
                // they are passed to GetSusceptorList as they stand.
                if ((btBak != bt.Ticks) || (etBak != et.Ticks))
                {
                    RecipeSearch_SelectedRecipeName = "";
                    RecipeSearch_SelectedSusceptorDesc = "";
                    RecipeSearch_SelectedUserDefinedId = "";
                }
                string recipeName = RecipeSearch_SelectedRecipeName;
                string susceptorDesc = RecipeSearch_SelectedSusceptorDesc;
                string userDefinedId = RecipeSearch_SelectedUserDefinedId;
                List<SusceptorDataModel> queryres = GetSusceptorList(bt, et, chamber, recipeName, susceptorDesc, userDefinedId);


                this._view.Dispatcher.Invoke(new Action<List<SusceptorDataModel>>((o) =>
                {
                    // Same test, now on the UI thread where the backups are written: a new range
                    // rebuilds the three filter lists and records the range. With the range
                    // unchanged the lists are kept and only gain new values, so picking one recipe
                    // name still leaves the other names in the list.
                    if ((btBak != bt.Ticks) || (etBak != et.Ticks))
                    {
                        RecipeSearch_UserDefinedIdList.Clear();
                        RecipeSearch_SusceptorDescList.Clear();
                        RecipeSearch_RecipeNameList.Clear();

                        btBak = bt.Ticks;
                        etBak = et.Ticks;
                    }
                    // The grid rows are always replaced by the new result.
                    RecipeSearch_SusceptorData.Clear();

                    foreach (var item in o)
                    {
                        if (!RecipeSearch_UserDefinedIdList.Contains(item.UserDefinedId))
                            RecipeSearch_UserDefinedIdList.Add(item.UserDefinedId);
                        if (!RecipeSearch_SusceptorDescList.Contains(item.Description))
                            RecipeSearch_SusceptorDescList.Add(item.Description);
                        if (!RecipeSearch_RecipeNameList.Contains(item.RecipeName))
                            RecipeSearch_RecipeNameList.Add(item.RecipeName);

                        RecipeSearch_SusceptorData.Add(item);
                    }
                    // Tells the bound view to reread the auto-properties, including the selections
                    // cleared above.
                    this.InvokePropertyChanged();
                }), queryres);
            };
            // No callback is given and EndInvoke is not called, so nothing here waits for the task
            // or observes its outcome.
            task.BeginInvoke(null, null);
        }

        /// <summary>
        /// Reruns the load with the current range and selections.
        /// </summary>
        private void SearchRecipeHistory(object obj)
        {
            Preload_Information();
        }

        /// <summary>
        /// Turns each selected grid row into a data source. A row that fails a check is skipped and
        /// the rest still go through, and the dialog closes afterwards even if nothing was added.
        /// </summary>
        private void AddDataSource_ByRecipe(object obj)
        {
            foreach (SusceptorDataModel item in this._view.dataGrid_SusceptorList.SelectedItems)
            {
                string recipeRunGuid = item.RecipeRunGuid;
                string processIn = item.ProcessIn;
                // The weekday names, Monday to Sunday, are stripped so the remaining text can be
                // parsed by DateTime.TryParse.
                string bt = item.ProcessBeginTime.Replace("星期一", "").Replace("星期二", "").Replace("星期三", "").Replace("星期四", "").Replace("星期五", "").Replace("星期六", "").Replace("星期日", "");
                string et = item.ProcessEndTime;

                DateTime begintime;
                // A row whose begin time can't be parsed is skipped without a message.
                if (!DateTime.TryParse(bt, out begintime))
                    continue;
                DateTime endtime;
                // An end time that can't be parsed falls back to twelve hours after the begin,
                // e.g. a begin of 08:00 gives an end of 20:00.
                if (!DateTime.TryParse(et, out endtime))
                    endtime = begintime + new TimeSpan(12, 0, 0);

                // Without a ProcessIn chamber key there is nothing to read channels from, so the
                // row is skipped.
                if (string.IsNullOrEmpty(processIn))
                    continue;

                string reason;
                List<string> dbDataNames;
                Dictionary<string, Tuple<string, List<string>>> dbVirtualDeviceTable;
                // Looks up the channel names and the virtual device table recorded for this
                // chamber at the begin time.
                ReadDbDataNameList(begintime, processIn, out reason, out dbDataNames, out dbVirtualDeviceTable);
                // With no channels, the user is warned with the chamber key and the begin date,
                // and only this row is skipped.
                if ((dbDataNames == null) || (dbDataNames.Count == 0))
                {
                    MessageBox.Show(string.Format("{0}在{1}没有数据记录，请重新选择数据源！", processIn, begintime.ToString("yyyy/MM/dd")), 
                        "数据源选择警告", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    continue;
                }

                PostgreSqlDataSource dataSource = new PostgreSqlDataSource();
                // Steps are read for this run's guid; the first of them becomes the sync point
                // below.
                dataSource.RecipeSteps = GetRecipeStepInfo(recipeRunGuid);
                dataSource.BeginTime = begintime;
                dataSource.ChamberName = processIn;
                // Each channel gets a DataItem keyed by its name, with empty value and time stamp
                // lists.
                dataSource.Datas = new Dictionary<string, DataItem>();
                foreach (string dataname in dbDataNames)
                {
                    // Duplicate channel names from the database are added only once, here and on
                    // the time path below.
                    if (!dataSource.Datas.ContainsKey(dataname))
                        dataSource.Datas.Add(dataname, new DataItem()
                                                      {
                                                          DataName = dataname,
                                                          RawData = new List<float>(),
                                                          TimeStamp = new List<DateTime>()
                                                      });
                }

                dataSource.VirtualDeviceTable = dbVirtualDeviceTable;
                dataSource.Description = item.Description;
                dataSource.EndTime = endtime;

                // processIn is used as a key into the chamber list. The indexer throws when the
                // key is not in that list.
                string chambername = CONTEXT.GetChamberList()[processIn];
                // The short name drops a leading block of 14 digits and an underscore, so
                // "20240101120000_RecipeA" gives the title "RecipeA".
                dataSource.Title = string.Format("{0} {1}", chambername, item.RecipeShortName);

                // No time shift is applied; First() throws when GetRecipeStepInfo returns no
                // steps.
                dataSource.TimeMove = new TimeSpan(0);
                dataSource.SyncPoint = dataSource.RecipeSteps.First();
                this.CommonViewModel.AddDataSource(dataSource);
            }

            // Reached after the loop, whatever happened to each row.
            _view.Close();
        }

        /// <summary>
        /// Builds one data source for the chosen chamber and time span. Unlike the recipe path, it
        /// stops at the first failed check and leaves the dialog open; the dialog closes only after
        /// a source has been added.
        /// </summary>
        private void AddDataSource_ByTime(object obj)
        {
            // Date and time pickers are combined with the seconds kept on both ends, so the
            // defaults give today 00:00:00 to 23:59:59.
            DateTime dt_bt = new DateTime(TimeSearch_BeginDate.Year, TimeSearch_BeginDate.Month, TimeSearch_BeginDate.Day, TimeSearch_BeginTime.Hour,
                TimeSearch_BeginTime.Minute, TimeSearch_BeginTime.Second);
            DateTime dt_et = new DateTime(TimeSearch_EndDate.Year, TimeSearch_EndDate.Month, TimeSearch_EndDate.Day, TimeSearch_EndTime.Hour, TimeSearch_EndTime.Minute, TimeSearch_EndTime.Second);

            string chamber = "";
            foreach (var kv in CONTEXT.GetChamberList())
            {
                if (kv.Value == this.TimeSearch_SelectedChamber)
                {
                    chamber = kv.Key;
                    break;
                }
            }

            // An unmatched chamber name returns without any message.
            if (string.IsNullOrEmpty(chamber))
                return;

            string reason;
            List<string> dbDataNames;
            Dictionary<string, Tuple<string, List<string>>> dbVirtualDeviceTable;
            ReadDbDataNameList(dt_bt, chamber, out reason, out dbDataNames, out dbVirtualDeviceTable);
            if ((dbDataNames == null) || (dbDataNames.Count == 0))
            {
                MessageBox.Show(string.Format("{0}在{1}没有数据记录，请重新选择数据源！", chamber, dt_bt.ToString("yyyy/MM/dd")), 
                    "数据源选择警告", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            PostgreSqlDataSource dataSource = new PostgreSqlDataSource();
            // No run guid is given; SyncPoint below still needs at least one step from this call.
            dataSource.RecipeSteps = GetRecipeStepInfo(null);
            dataSource.BeginTime = dt_bt;
            dataSource.ChamberName = chamber;
            dataSource.Datas = new Dictionary<string, DataItem>();
            foreach (string name in dbDataNames)
                if (!dataSource.Datas.ContainsKey(name))
                    dataSource.Datas.Add(name, new DataItem()
                                                {
                                                    DataName = name,
                                                    RawData = new List<float>(),
                                                    TimeStamp = new List<DateTime>()
                                                });
            dataSource.VirtualDeviceTable = dbVirtualDeviceTable;
            dataSource.Description = "";
            dataSource.EndTime = dt_et;

            string chambername = CONTEXT.GetChamberList()[chamber];
            // The title is the chamber's display name followed by the begin time as month-day and
            // hour:minute.
            dataSource.Title = string.Format("{0} {1}", chambername, dt_bt.ToString("MM-dd HH:mm"));
            dataSource.TimeMove = new TimeSpan(0);
            dataSource.SyncPoint = dataSource.RecipeSteps.First();
            this.CommonViewModel.AddDataSource(dataSource);
            this._view.Close();
        }




    }
}
