/*
 * Appends timestamped lines to a log file named for the current day; Info, Error and Write all go
 * through WriteLine.
 */
using System;
using System.IO;

namespace Torrozo.Core.RT.Log
{
    /// <summary>
    /// The program's log file: one line a message, in Logs/yyyyMMdd.log beside the program.
    /// </summary>
    public static class LOG
    {
        private static readonly object _locker = new object();

        public static void Info(string message)
        {
            WriteLine("INFO", message);
        }

        public static void Error(string message)
        {
            WriteLine("ERROR", message);
        }

        public static void Write(Exception ex)
        {
            WriteLine("ERROR", ex.ToString());
        }

        private static void WriteLine(string level, string message)
        {
            // Only IOException is swallowed, so a failed write doesn't stop the caller; other
            // exceptions, such as UnauthorizedAccessException, still propagate.
            try
            {
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                // The lock keeps threads of this process from interleaving their lines; it doesn't
                // guard against other processes.
                lock (_locker)
                {
                    Directory.CreateDirectory(folder);
                    // Example: a call at 14:03:07.250 appends "14:03:07.250 INFO text" to that
                    // day's yyyyMMdd.log.
                    File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        string.Format("{0:HH:mm:ss.fff} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
