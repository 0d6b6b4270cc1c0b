// Stand-in for the tool's runtime controller (RT): the service that answers queries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Torrozo.Core.RT.Event;
using Torrozo.Core.UI.ControlDataContext;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.Common.Interface;

namespace RtController
{
    /// <summary>
    /// Answers from the stand-in's state; a key it does not know is left out of the answer.
    /// </summary>
    public partial class RtService : IQueryDataService
    {
        private Dictionary<string, object> Pick(Dictionary<string, object> from, IEnumerable<string> keys)
        {
            lock (_state.Locker)
            {
                var result = new Dictionary<string, object>();
                foreach (var key in keys ?? Enumerable.Empty<string>())
                {
                    object value;
                    if (key != null && from.TryGetValue(key, out value))
                        result[key] = value;
                }
                return result;
            }
        }

        private object Get(Dictionary<string, object> from, string key)
        {
            lock (_state.Locker)
            {
                object value;
                return from.TryGetValue(key, out value) ? value : null;
            }
        }

        public Dictionary<string, object> PollData(IEnumerable<string> keys)
        {
            return Pick(_state.Data, keys);
        }

        public Dictionary<string, object> PollConfig(IEnumerable<string> keys)
        {
            return Pick(_state.Config, keys);
        }

        public Dictionary<string, object> PollHardwareConfig(IEnumerable<string> keys)
        {
            return Pick(_state.Config, keys);
        }

        public object GetData(string key)
        {
            return Get(_state.Data, key);
        }

        public object GetConfig(string key)
        {
            return Get(_state.Config, key);
        }

        public string GetConfigFileContent(string fileName)
        {
            return null;
        }

        public List<EventItem> QueryDBEvent(string sql)
        {
            return new List<EventItem>();
        }
    }
}
