using System;
using System.Collections.Generic;
using System.Configuration;
using DataAnalysisControl.Core;
using Torrozo.Core.RT.Log;

namespace DataAnalysisControl.Models
{
    /// <summary>
    /// What the program gives the chart control: its chambers (the "DataAnalysisChambers" setting,
    /// "id=name;id=name"), its log and the database connection of the "DataAnalysis" setting.
    /// </summary>
    public class JetDataAnalysisContext : IDataAnalysisControlContext
    {
        public Dictionary<string, string> GetChamberList()
        {
            var chambers = new Dictionary<string, string>();
            foreach (var item in (ConfigurationManager.AppSettings["DataAnalysisChambers"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = item.Split('=');
                chambers[pair[0].Trim()] = pair[pair.Length - 1].Trim();
            }
            return chambers;
        }

        /// <summary>
        /// Recipes run in every chamber.
        /// </summary>
        public Dictionary<string, string> GetRecipeChamberList()
        {
            return GetChamberList();
        }

        public void Write(string info)
        {
            LOG.Info(info);
        }

        public void Write(Exception ex, string error)
        {
            LOG.Error(error + Environment.NewLine + ex);
        }

        public string GetDBConnString()
        {
            var setting = ConfigurationManager.ConnectionStrings["DataAnalysis"];
            return setting == null ? null : setting.ConnectionString;
        }
    }
}
