/*
 * Loads one archived recording from a binary-serialized ArchivedFile and exposes it as a chart
 * data source. The constructor deserializes the file and builds an empty DataItem for each
 * recorded variable in Datas. It also turns the archive's recipe steps into RecipeSyncPoint
 * entries; the first becomes SyncPoint, whose setter reports Title and the step time to the shared
 * CommonViewModel. GetData copies the samples that fall inside a time window, reading from the
 * archive rather than from Datas. Dispose empties both dictionaries and drops the archive.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.Model
{
    #region DataItem
    /// <summary>
    /// TimeStamp and RawData are parallel lists: RawData[i] was taken at TimeStamp[i].
    /// </summary>
    [Serializable]
    public class DataItem
    {
        public string DataName { get; set; }
        public List<DateTime> TimeStamp { get; set; }
        public List<Single> RawData { get; set; }
    }
    #endregion

    #region ArchivedFile
    /// <summary>
    /// Datas is keyed by variable name, and RecipeSteps pairs each step's start time with its name.
    /// </summary>
    [Serializable]
    public class ArchivedFile
    {
        public String ChamId { get; set; }
        public String Description { get; set; }
        public String WaferDisplayIndex { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }
        public Dictionary<string, DataItem> Datas { get; set; }
        public Dictionary<string, List<string>> AliasList { get; set; }
        public List<KeyValuePair<DateTime, string>> RecipeSteps { get; set; }
    }
    #endregion


    public class ArchievedFileDataSource : Torrozo.UI.Charting.ViewModel.BaseViewModel, IDataSource, IDisposable
    {
        private ArchivedFile _archieved;
        private RecipeSyncPoint _syncPoint;

        public ArchievedFileDataSource(string fileName)
        {
            try
            {
                _archieved = Torrozo.DataAnalysis.Core.ObjectSerializer.DeserializeObjectFromBinaryFile
                    <ArchivedFile>(fileName);

                FileInfo fi = new FileInfo(fileName);
                // Title is the file name with its extension but without its folder. It must be set
                // before SyncPoint below, because the SyncPoint setter passes Title on.
                Title = fi.Name;

                // Datas only mirrors the variable names with empty lists; sample values stay in
                // the archive and are fetched through GetData.
                Datas = new Dictionary<string, DataItem>();
                foreach (var res in _archieved.Datas)
                {
                    Datas.Add(res.Key, new DataItem
                          {
                              DataName = res.Key,
                              TimeStamp = new List<DateTime>(),
                              RawData = new List<Single>()
                          });
                }

                var steps = new List<RecipeSyncPoint>();
                if (_archieved.RecipeSteps != null)
                {
                    foreach (var step in _archieved.RecipeSteps)
                    {
                        steps.Add(new RecipeSyncPoint { StepTime = step.Key, StepName = step.Value });
                    }
                }

                // An archive with no steps still gets one placeholder step at DateTime.MinValue,
                // so RecipeSteps[0] always exists for SyncPoint.
                if (steps.Count == 0)
                {
                    steps.Add(new RecipeSyncPoint { StepTime = DateTime.MinValue, StepName = "NULL" });
                }

                RecipeSteps = steps;
                SyncPoint = RecipeSteps[0];

                TimeMove = new TimeSpan(0);
            }
            catch (Exception exc)
            {
                // If a later step throws, construction still completes after logging, and every
                // property assigned after the failing step keeps its default value.
                CONTEXT.WriteLog(exc);
                // A file that fails to load gives no data source, rather than one without its
                // archive.
                if (_archieved == null)
                    throw;
            }
        }

        public ArchivedFile ArchivedFile
        {
            get { return _archieved; }
        }

        public Dictionary<string, DataItem> Datas { get; set; }
        public string Title { get; set; }

        #region ArchivedFile
        /// <summary>
        /// The setters of these archive-backed properties discard the value. Only WaferDisplayIndex
        /// tolerates a missing archive; the others need it loaded, which no longer holds after
        /// Dispose.
        /// </summary>
        public string ChamberName
        {
            get { return _archieved.ChamId; }
            set { }
        }

        public string WaferDisplayIndex
        {
            get { return _archieved != null ? _archieved.WaferDisplayIndex : null; }
            set { }
        }
        public string Description
        {
            get { return _archieved.Description; }
            set { }
        }
        public DateTime BeginTime
        {
            get { return _archieved.BeginTime; }
            set { }
        }
        public DateTime EndTime
        {
            get { return _archieved.EndTime; }
            set { }
        }

        public List<RecipeSyncPoint> RecipeSteps { get; set; }
        #endregion

        /// <summary>
        /// Always hands back a fresh DataItem, and returns false only when the variable is unknown.
        /// A known variable with no samples in the window returns true with empty lists.
        /// </summary>
        public bool GetData(string dataName, DateTime beginTime, DateTime endTime, out DataItem returnDataItem)
        {
            returnDataItem = new DataItem
            {
                DataName = dataName,
                TimeStamp = new List<DateTime>(),
                RawData = new List<float>()
            };

            if (!_archieved.Datas.Keys.Contains(dataName))
                return false;

            var data = _archieved.Datas[dataName];
            int beginIndex = int.MaxValue;
            int endIndex = int.MinValue;

            // beginIndex is the first sample at or after beginTime, and endIndex is the last
            // sample at or before endTime; both are inclusive. With timestamps 10:00, 10:01, 10:02
            // and 10:03 and a window from 10:00:30 to 10:02:30, they become 1 and 2, so two
            // samples are copied.
            for (int i = 0; i < data.TimeStamp.Count; i++)
            {
                if (data.TimeStamp[i] >= beginTime)
                {
                    beginIndex = i;
                    break;
                }
            }

            for (int i = data.TimeStamp.Count - 1; i >= 0; i--)
            {
                if (endTime >= data.TimeStamp[i])
                {
                    endIndex = i;
                    break;
                }
            }
            // If no sample reaches beginTime, beginIndex stays int.MaxValue; if none lies at or
            // before endTime, endIndex stays int.MinValue. Either way the test fails and the lists
            // stay empty.
            if (beginIndex <= endIndex && beginIndex >= 0 && !(endIndex > data.TimeStamp.Count - 1))
            {
                for (int i = beginIndex; i <= endIndex; i++)
                {
                    returnDataItem.TimeStamp.Add(data.TimeStamp[i]);
                    returnDataItem.RawData.Add(data.RawData[i]);
                }
            }

            return true;
        }

        /// <summary>
        /// All or nothing: at the first unknown name the partial list is replaced by an empty one
        /// and false is returned.
        /// </summary>
        public bool GetData(List<string> dataNames, DateTime beginTime, DateTime endTime, out List<DataItem> returnDataItems)
        {
            returnDataItems = new List<DataItem>();
            DataItem item;
            foreach (var dataName in dataNames)
            {
                if (GetData(dataName, beginTime, endTime, out item))
                    returnDataItems.Add(item);
                else
                {
                    returnDataItems = new List<DataItem>();
                    return false;
                }
            }
            return true;
        }

        public void Dispose()
        {
            if (Datas != null)
                Datas.Clear();
            Datas = null;
            if (_archieved != null && _archieved.Datas != null)
                _archieved.Datas.Clear();
            _archieved = null;
        }



        /// <summary>
        /// Offset added to this source's timestamps to place them on the shared display time axis;
        /// the constructor starts it at zero.
        /// </summary>
        public TimeSpan TimeMove { get; set; }


        /// <summary>
        /// The check compares references, since RecipeSyncPoint does not override equality, so a
        /// new instance with the same time still triggers a sync. The new step's time and name are
        /// sent with Title before the value is stored and the change announced.
        /// </summary>
        public RecipeSyncPoint SyncPoint
        {
            get { return _syncPoint; }
            set
            {
                if (value == _syncPoint) return;

                Torrozo.UI.Charting.ViewModel.CommonViewModel.Instance.SyncSourceTime(Title, value.StepTime, value.StepName);

                _syncPoint = value;
                InvokePropertyChanged("SyncPoint");
            }
        }
    }

    public class RecipeSyncPoint
    {
        public DateTime StepTime { get; set; }
        public string StepName { get; set; }
        /// <summary>
        /// Shows the step time as year/month/day and 24-hour time, followed by the step name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}",
                StepTime.ToString("yyyy/MM/dd HH:mm:ss"),
                StepName);
        }
    }
}
