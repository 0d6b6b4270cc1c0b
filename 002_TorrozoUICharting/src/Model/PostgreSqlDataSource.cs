using System;
using System.Collections.Generic;
using System.Linq;
using Torrozo.UI.Charting.ViewModel;

namespace Torrozo.UI.Charting.Model
{
    /// <summary>
    /// One chamber's process data over a time range, read from the day tables of the database.
    /// Virtual devices ("PM.VirtualDevice.*") are computed with their Lua formula from the channels
    /// the formula names.
    /// </summary>
    public class PostgreSqlDataSource : ChartingBaseViewModel, IDataSource, IDisposable
    {
        private RecipeSyncPoint _syncPoint;

        public PostgreSqlDataSource()
        {
            VirtualDeviceTable = new Dictionary<string, Tuple<string, List<string>>>();
        }

        public Dictionary<string, DataItem> Datas { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// The chamber id: the suffix of the day tables.
        /// </summary>
        public string ChamberName { get; set; }
        public string Description { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public TimeSpan TimeMove { get; set; }
        public List<RecipeSyncPoint> RecipeSteps { get; set; }

        /// <summary>
        /// Virtual device key to its formula and the "PM.*" channels the formula names.
        /// </summary>
        public Dictionary<string, Tuple<string, List<string>>> VirtualDeviceTable { get; set; }

        public RecipeSyncPoint SyncPoint
        {
            get { return _syncPoint; }
            set
            {
                if (value == _syncPoint) return;

                CommonViewModel.Instance.SyncSourceTime(Title, value.StepTime, value.StepName);

                _syncPoint = value;
                InvokePropertyChanged("SyncPoint");
            }
        }

        public bool GetData(string dataName, DateTime beginTime, DateTime endTime, out DataItem returnDataItem)
        {
            List<DataItem> items;
            bool result = GetData(new List<string> { dataName }, beginTime, endTime, out items);
            returnDataItem = result ? items[0] : new DataItem { DataName = dataName, TimeStamp = new List<DateTime>(), RawData = new List<float>() };
            return result;
        }

        /// <summary>
        /// The items come in the order of the names asked for.
        /// </summary>
        public bool GetData(List<string> dataNames, DateTime beginTime, DateTime endTime, out List<DataItem> returnDataItems)
        {
            returnDataItems = new List<DataItem>();

            // The channels that the asked virtual devices name are read along with the others.
            List<string> names = new List<string>(dataNames);
            foreach (string dataName in dataNames)
            {
                if (VirtualDeviceTable.ContainsKey(dataName))
                    names.AddRange(VirtualDeviceTable[dataName].Item2);
            }

            Dictionary<string, DataItem> datas;
            if (!GetDbData(ChamberName, beginTime, endTime, names, out datas))
                return false;

            foreach (string dataName in dataNames)
            {
                if (datas.ContainsKey(dataName))
                    returnDataItems.Add(datas[dataName]);
                else
                    returnDataItems.Add(CalcVirtualDevice(dataName, datas));
            }
            return true;
        }

        /// <summary>
        /// The values of a virtual device on the timestamps of its first channel. A name without a
        /// formula, or a formula that fails, gives no values.
        /// </summary>
        private DataItem CalcVirtualDevice(string dataName, Dictionary<string, DataItem> datas)
        {
            DataItem item = new DataItem { DataName = dataName, TimeStamp = new List<DateTime>(), RawData = new List<float>() };
            if (!VirtualDeviceTable.ContainsKey(dataName))
                return item;

            List<KeyValuePair<string, float[]>> dataList = new List<KeyValuePair<string, float[]>>();
            foreach (string reference in VirtualDeviceTable[dataName].Item2.Distinct())
            {
                if (datas.ContainsKey(reference))
                    dataList.Add(new KeyValuePair<string, float[]>(reference, datas[reference].RawData.ToArray()));
            }

            float[] values = LuaFunction.CalcFunction(VirtualDeviceTable[dataName].Item1, dataList, dataName);
            if (values != null)
            {
                item.TimeStamp.AddRange(datas[dataList[0].Key].TimeStamp.Take(values.Length));
                item.RawData.AddRange(values.Take(item.TimeStamp.Count));
            }
            return item;
        }

        public void Dispose()
        {
            if (Datas != null)
                Datas.Clear();
            Datas = null;
        }
    }
}
