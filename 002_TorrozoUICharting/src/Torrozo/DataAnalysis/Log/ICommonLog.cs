/*
 * Logging contract offering info messages with an isTraceOn flag, plus warnings and errors with or
 * without an attached exception.
 */
using System;

namespace Torrozo.DataAnalysis.Log
{
    public interface ICommonLog
    {
        void Info(string message, bool isTraceOn);
        void Warning(string message);
        void Error(string message);

        void Warning(string message, Exception ex);
        void Error(string message, Exception ex);
    }
}
