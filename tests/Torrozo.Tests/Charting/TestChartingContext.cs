using System;
using System.Collections.Generic;
using DataAnalysisControl.Core;

namespace Torrozo.Tests.Charting
{
    /// <summary>
    /// The host's side of the chart control for the tests: one chamber PM1, the log on the console.
    /// </summary>
    public class TestChartingContext : IDataAnalysisControlContext
    {
        public Dictionary<string, string> GetChamberList()
        {
            return new Dictionary<string, string> { { "PM1", "PM1" } };
        }

        public Dictionary<string, string> GetRecipeChamberList()
        {
            return GetChamberList();
        }

        public void Write(string info)
        {
            Console.WriteLine(info);
        }

        public void Write(Exception ex, string error)
        {
            Console.WriteLine(error + ": " + ex.Message);
        }

        public string GetDBConnString()
        {
            return null;
        }
    }
}
