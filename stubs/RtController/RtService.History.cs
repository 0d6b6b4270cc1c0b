// Stand-in for the tool's runtime controller (RT): the history it recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using Torrozo.Core.UI.ControlDataContext;
using Torrozo.Hestia.Common;

namespace RtController
{
    public partial class RtService
    {
        /// <summary>
        /// The names of the recipes whose runs began in [from, to].
        /// </summary>
        public List<string> GetHistoryRecipeList(DateTime from, DateTime to)
        {
            lock (_state.Locker)
            {
                return _state.RecipeRuns.Where(r => r.BeginTime >= from && r.BeginTime <= to).Select(r => r.RecipeName).Distinct().ToList();
            }
        }

        /// <summary>
        /// The runs that began in [from, to] of the recipes whose name holds the given text.
        /// </summary>
        public List<DataLogItem> GetHistoryDataLogList(DateTime from, DateTime to, string recipeName)
        {
            lock (_state.Locker)
            {
                return _state.RecipeRuns.Where(r => r.BeginTime >= from && r.BeginTime <= to
                    && (string.IsNullOrEmpty(recipeName) || r.RecipeName.Contains(recipeName))).ToList();
            }
        }

        public List<HistoryDataItem> GetHistoryData(IEnumerable<string> keys, string recipeRunGuid)
        {
            lock (_state.Locker)
            {
                List<HistoryDataItem> data;
                if (recipeRunGuid == null || !_state.RunData.TryGetValue(recipeRunGuid, out data))
                    return new List<HistoryDataItem>();
                var wanted = new HashSet<string>(keys ?? Enumerable.Empty<string>());
                return data.Where(d => wanted.Contains(d.Key)).ToList();
            }
        }

        public List<LeakCheckResultItem> GetHistoryLeakCheck()
        {
            lock (_state.Locker)
            {
                return new List<LeakCheckResultItem>(_state.LeakChecks);
            }
        }

        public string GetMagazineConfig()
        {
            lock (_state.Locker)
            {
                return _state.MagazineXml;
            }
        }
    }
}
