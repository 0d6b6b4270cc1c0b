using System;
using System.Collections.Generic;

namespace DataAnalysisControl.Core
{
    /// <summary>
    /// The host's services for the whole control. The host sets its context once, before the
    /// control loads.
    /// </summary>
    public static class CONTEXT
    {
        private static IDataAnalysisControlContext _context;

        public static void SetContext(IDataAnalysisControlContext context)
        {
            _context = context;
        }

        public static void WriteLog(string info)
        {
            _context.Write(info);
        }

        public static void WriteLog(Exception ex)
        {
            _context.Write(ex, ex.Message);
        }

        public static void WriteLog(Exception ex, string error)
        {
            _context.Write(ex, error);
        }

        /// <summary>
        /// Chamber id to display name.
        /// </summary>
        public static Dictionary<string, string> GetChamberList()
        {
            return _context.GetChamberList();
        }

        /// <summary>
        /// The chambers offered for the recipe search, id to display name.
        /// </summary>
        public static Dictionary<string, string> GetRecipeChamberList()
        {
            return _context.GetRecipeChamberList();
        }
    }
}
