/*
 * Exposes the query service's data, configuration, event and history reads to the UI as
 * synchronous calls. Each method declares a local result and has the base wrapper's Invoke run a
 * lambda. The lambda calls the remote method of the same name and stores its return value, and the
 * method then hands that local back.
 */
namespace Torrozo.Hestia.UI.WCF
{
    using Torrozo.Core.WCF;
    using Torrozo.Hestia.Common.Interface;
    using System;
    using System.Collections.Generic;
    using Torrozo.Core.UI.ControlDataContext;

    public class QueryDataServiceClient : ServiceClientWrapper<IQueryDataService> , IQueryDataService
    {
        public QueryDataServiceClient()
            : base("Client_IQueryDataService", "QueryDataService")
        {
        }

        public Dictionary<string, object> PollData(IEnumerable<string> keys)
        {
            // Starts as null and is set only inside the lambda, so the caller gets null if Invoke
            // does not run the lambda to completion.
            Dictionary<string, object> result = null;

            Invoke(svc => { result = svc.PollData(keys); });

            return result;
        }
        
        public string GetConfigFileContent(string fileName)
        {
            string result = null;

            Invoke(svc => { result = svc.GetConfigFileContent(fileName); });

            return result;
        }
        
        /// <summary>
        /// PollConfig and PollHardwareConfig have the same shape as PollData: a batch of keys goes
        /// in and a dictionary comes out.
        /// </summary>
        public Dictionary<string, object> PollConfig(IEnumerable<string> keys)
        {
            Dictionary<string, object> result = null;

            Invoke(svc => { result = svc.PollConfig(keys); });

            return result;
        }
        
        /// <summary>
        /// Single-key reads return a plain object, so callers must cast it to whatever type the
        /// service stored.
        /// </summary>
        public object GetData(string key)
        {
            object result = null;

            Invoke(svc => { result = svc.GetData(key); });

            return result;
        }
        
        public object GetConfig(string key)
        {
            object result = null;

            Invoke(svc => { result = svc.GetConfig(key); });

            return result;
        }

        /// <summary>
        /// The SQL text is forwarded unchanged, and this client adds no checks of its own.
        /// </summary>
        public List<Torrozo.Core.RT.Event.EventItem> QueryDBEvent(string sql)
        {
            List<Torrozo.Core.RT.Event.EventItem> result = null;

            Invoke(svc => { result = svc.QueryDBEvent(sql); });

            return result;
        }

        public Dictionary<string, object> PollHardwareConfig(IEnumerable<string> keys)
        {
            Dictionary<string, object> result = null;

            Invoke(svc => { result = svc.PollHardwareConfig(keys); });

            return result;
        }
        
        /// <summary>
        /// The from and to dates are forwarded as given, and no ordering between them is enforced
        /// here.
        /// </summary>
        public List<string> GetHistoryRecipeList(DateTime from, DateTime to)
        {
            List<string> result = null;

            Invoke(svc => { result = svc.GetHistoryRecipeList(from, to); });

            return result;
        }

        public List<Torrozo.Hestia.Common.DataLogItem> GetHistoryDataLogList(DateTime from, DateTime to, string recipeName)
        {
            List<Torrozo.Hestia.Common.DataLogItem> result = null;

            Invoke(svc => { result = svc.GetHistoryDataLogList(from, to, recipeName); });

            return result;
        }

        /// <summary>
        /// recipeRunGuid is a string rather than a Guid, and it is passed through as given along
        /// with the keys.
        /// </summary>
        public List<HistoryDataItem> GetHistoryData(IEnumerable<string> keys, string recipeRunGuid)
        {
            List<HistoryDataItem> result = null;

            Invoke(svc => { result = svc.GetHistoryData(keys, recipeRunGuid); });

            return result;
        }

        public List<Torrozo.Hestia.Common.LeakCheckResultItem> GetHistoryLeakCheck()
        {
            List<Torrozo.Hestia.Common.LeakCheckResultItem> result = null;

            Invoke(svc => { result = svc.GetHistoryLeakCheck(); });

            return result;
        }

        public string GetMagazineConfig()
        {
            string result = null;

            Invoke(svc => { result = svc.GetMagazineConfig(); });

            return result;
        }
    }
}
