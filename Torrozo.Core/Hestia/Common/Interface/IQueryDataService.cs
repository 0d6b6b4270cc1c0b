/*
 * The contract the UI uses to read the runtime: data and config values by key, config file text,
 * events by query, recipe and data-log history, leak-check results and the magazine config.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torrozo.Core.RT.Event;
using Torrozo.Core.UI.ControlDataContext;

namespace Torrozo.Hestia.Common.Interface
{
    /// <summary>
    /// Reads the runtime's data, config and history.
    /// </summary>
    [ServiceContract]
    public interface IQueryDataService
    {
        /// <summary>
        /// Returns a dictionary keyed by the requested keys; its object values can only be sent as
        /// types the serializer knows, which KnownTypes supplies.
        /// </summary>
        [OperationContract]
        Dictionary<string, object> PollData(IEnumerable<string> keys);

        [OperationContract]
        string GetConfigFileContent(string fileName);

        [OperationContract]
        Dictionary<string, object> PollConfig(IEnumerable<string> keys);

        [OperationContract]
        object GetData(string key);

        [OperationContract]
        object GetConfig(string key);

        /// <summary>
        /// Takes a query text rather than a filter object, and returns the matching events as
        /// EventItem.
        /// </summary>
        [OperationContract]
        List<EventItem> QueryDBEvent(string sql);

        [OperationContract]
        Dictionary<string, object> PollHardwareConfig(IEnumerable<string> keys);

        [OperationContract]
        List<string> GetHistoryRecipeList(DateTime from, DateTime to);

        [OperationContract]
        List<DataLogItem> GetHistoryDataLogList(DateTime from, DateTime to, string recipeName);

        /// <summary>
        /// recipeRunGuid is the same kind of id that DataLogItem.RecipeRunGuid carries.
        /// </summary>
        [OperationContract]
        List<HistoryDataItem> GetHistoryData(IEnumerable<string> keys, string recipeRunGuid);

        [OperationContract]
        List<LeakCheckResultItem> GetHistoryLeakCheck();

        [OperationContract]
        string GetMagazineConfig();
    }
}
