// Stand-in for the tool's runtime controller (RT): the recipe runs it records for the data log
// (PMDataLog, PMRealTimeData).
using System;
using System.Linq;
using Torrozo.Core.UI.ControlDataContext;
using Torrozo.Hestia.Common;

namespace RtController
{
    public partial class RtOperations
    {
        /// <summary>
        /// Records a new run of the recipe, with one sample of each number data value taken now, and
        /// makes its data log name the current one.
        /// </summary>
        private void RecordRecipeRun(string recipeName)
        {
            DateTime now = DateTime.Now;
            var run = new DataLogItem
            {
                RecipeRunGuid = Guid.NewGuid().ToString(),
                DataLogName = now.ToString("yyyyMMddHHmmss") + "_" + recipeName,
                RecipeName = recipeName,
                BeginTime = now,
                EndTime = now,
            };
            lock (_state.Locker)
            {
                _state.RecipeRuns.Add(run);
                _state.RunData[run.RecipeRunGuid] = _state.Data.Where(d => d.Value is double)
                    .Select(d => new HistoryDataItem { Key = d.Key, Time = now, Value = (double)d.Value }).ToList();
                _state.Data["System.DataLogName"] = run.DataLogName;
            }
        }
    }
}
