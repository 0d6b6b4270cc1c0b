/*
 * Contract for one disposable chart data source: named data items in Datas, descriptive fields, a
 * time range, and the SyncPoint and TimeMove that time synchronization reads and writes. The
 * GetData overloads fetch one or several named items between two times, returning success as a
 * bool.
 */
using System;
using System.Collections.Generic;

namespace Torrozo.UI.Charting.Model
{

    public interface IDataSource : IDisposable
    {
        Dictionary<string, DataItem> Datas { get; set; }

        string Title { get; set; }

        string ChamberName { get; set; }

        string WaferDisplayIndex { get; set; }

        string Description { get; set; }

        DateTime BeginTime { get; set; }

        DateTime EndTime { get; set; }

        /// <summary>
        /// SourceTimeSyncCommand adds this shift to every timestamp when it redraws the source's
        /// series.
        /// </summary>
        TimeSpan TimeMove { get; set; }

        RecipeSyncPoint SyncPoint { get; set; }

        List<RecipeSyncPoint> RecipeSteps { get; set; }

        /// <summary>
        /// 获取某数据源的某个点的数据
        /// </summary>
        bool GetData(string dataName, DateTime beginTime, DateTime endTime, out DataItem returnDataItem);

        /// <summary>
        /// 获取某数据源的某个点的数据
        /// </summary>
        bool GetData(List<string> dataNames, DateTime beginTime, DateTime endTime, out List<DataItem> returnDataItems);
    }
}
