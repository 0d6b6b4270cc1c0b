using System;
using System.IO;
using System.Linq;
using DataAnalysisControl.Core;
using Microsoft.Win32;
using Npgsql;
using Torrozo.UI.Charting.ViewModel;

namespace Torrozo.Tests.Charting
{
    /// <summary>
    /// A database of one test, made from 002's schema file on the local PostgreSQL (user postgres,
    /// password postgres, as .ci/run sets it). The chart control reaches it through its registry
    /// settings; on dispose it goes back to the database postgres and the test's one is dropped.
    /// </summary>
    public class ChartingDatabase : IDisposable
    {
        private const string Server = "Server=127.0.0.1;Port=5432;User Id=postgres;Password=postgres;";

        public ChartingDatabase(string name)
        {
            Name = "torrozo_test_" + name;
            CONTEXT.SetContext(new TestChartingContext());
            // Mono's WCF leaves its dispatch transaction on the pool threads it ran the RT tests'
            // calls on, and this test may run on one: the control's connections (Enlist=true)
            // would join it, and DROP DATABASE can't run in a transaction.
            System.Transactions.Transaction.Current = null;
            Execute("postgres", string.Format("DROP DATABASE IF EXISTS \"{0}\" WITH (FORCE); ", Name));
            Execute("postgres", string.Format("CREATE DATABASE \"{0}\";", Name));
            Execute(Name, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Charting", "TorrozoCharting.sql")));
            Connect(Name);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Runs the statement with the values as parameters @p0, @p1...
        /// </summary>
        public void Execute(string sql, params object[] values)
        {
            Execute(Name, sql, values);
        }

        /// <summary>
        /// The day table "yyyyMMdd.PM1" with real columns of those names, and a row of values at
        /// each time.
        /// </summary>
        public void AddDayTable(DateTime day, string[] columns, params Tuple<DateTime, float[]>[] rows)
        {
            string table = "\"" + day.ToString("yyyyMMdd") + ".PM1\"";
            Execute(string.Format("CREATE TABLE {0} (time bigint PRIMARY KEY{1});", table, string.Concat(columns.Select(c => ", \"" + c + "\" real"))));
            foreach (Tuple<DateTime, float[]> row in rows)
            {
                string names = string.Concat(columns.Select(c => ", \"" + c + "\""));
                string parameters = string.Concat(columns.Select((c, i) => ", @p" + (i + 1)));
                Execute(string.Format("INSERT INTO {0} (time{1}) VALUES (@p0{2});", table, names, parameters),
                    new object[] { row.Item1.Ticks }.Concat(row.Item2.Cast<object>()).ToArray());
            }
        }

        public void Dispose()
        {
            Connect("postgres");
            NpgsqlConnection.ClearAllPools();
            Execute("postgres", string.Format("DROP DATABASE IF EXISTS \"{0}\" WITH (FORCE);", Name));
        }

        private static void Execute(string database, string sql, params object[] values)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(Server + "Database=" + database))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("p" + i, values[i]);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Points the control's registry settings at the database and opens its connection anew.
        /// Mono's registry matches value names by case, so the settings are written under the name
        /// the control reads ("Database_IP").
        /// </summary>
        private static void Connect(string database)
        {
            Registry.CurrentUser.CreateSubKey(@"Software\Torrozo").Close();
            RegEdit.WriteRegedit("Torrozo", "Database_IP", "127.0.0.1");
            RegEdit.WriteRegedit("Torrozo", "Database_Port", "5432");
            RegEdit.WriteRegedit("Torrozo", "Database_User", "postgres");
            RegEdit.WriteRegedit("Torrozo", "Database_Pwd", "postgres");
            RegEdit.WriteRegedit("Torrozo", "Database_Name", database);
            string reason;
            if (!Connection.Open(out reason))
                throw new InvalidOperationException(reason);
        }

        private class Connection : ChartingBaseViewModel
        {
            public static bool Open(out string reason)
            {
                return CreateConnection(out reason);
            }
        }
    }
}
