/*
 * Host services the charting control depends on: chamber lists as string-to-string dictionaries,
 * log writing for text or for an exception with a message, and a database connection string.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torrozo.UI.Charting.View;

namespace DataAnalysisControl.Core
{
    public interface IDataAnalysisControlContext
    {
        Dictionary<string, string> GetChamberList();
        Dictionary<string, string> GetRecipeChamberList();
        void Write(string info);
        void Write(Exception ex, string error);
        string GetDBConnString();
    }
}
