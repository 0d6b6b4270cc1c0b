/*
 * Reads and writes a PostgreSQL database through one connection shared by every instance and
 * thread, and turns the query results into chart-ready models. The connection string comes from
 * the registry on each connect, and default settings are written there first when no server
 * address is stored. ExecuteNonQuery and ExecuteDataset open the connection on first use and run
 * under one static lock. The instance methods build SQL text from their arguments, quoting
 * literals with EscapeSqlLiteral, and map rows to step markers, recipe-run records or per-signal
 * sample series. ReadDbDataNameList lists the signals in a chamber's day table named
 * "yyyyMMdd.<chamber>" and adds the chamber's virtual devices. GetDbData then reads the chosen
 * signals day by day, using the DateTime tick values in each table's time column.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

using Torrozo.Core.Utilities;
using Npgsql;
using System.Text.RegularExpressions;
using Torrozo.DataAnalysis.Core;
using DataAnalysisControl.Core;

using System.ComponentModel;
using Torrozo.UI.Charting.Model;
using System.Data.SqlClient;


namespace Torrozo.UI.Charting.ViewModel
{
    public class ChartingBaseViewModel : BaseViewModel
    {
        /// <summary>
        /// 连接数据的连接对象
        /// </summary>
        private static NpgsqlConnection _conn = null;

        /// <summary>
        /// 防止连接冲突锁
        /// </summary>
        private static object _dbLocker = new object();


        /// <summary>
        /// 连接数据库所用的连接字符串
        /// 如果工具程序无法连上数据，请注意此处默认使用
        /// LocalHost的用户名、密码连接Server上的数据
        /// </summary>
        public static string ServerName
        {
            get
            {
                // The registry is read each time this property is used, so edited settings take
                // effect on the next CreateConnection.
                string dbIp = RegEdit.ReadRegedit("Torrozo", "Database_IP");
                // When no server address is stored, all five settings are written with local
                // defaults, which overwrites any port, user, password or database name already
                // stored.
                if (string.IsNullOrEmpty(dbIp))
                {
                    RegEdit.WriteRegedit("Torrozo", "Database_Ip", "127.0.0.1");
                    RegEdit.WriteRegedit("Torrozo", "Database_Port", "5432");
                    RegEdit.WriteRegedit("Torrozo", "Database_User", "postgres");
                    RegEdit.WriteRegedit("Torrozo", "Database_Pwd", "<db-password>");
                    RegEdit.WriteRegedit("Torrozo", "Database_Name", "postgres");
                }

                // Read again after the defaults may have been written.
                dbIp = RegEdit.ReadRegedit("Torrozo", "Database_IP");
                string dbPort = RegEdit.ReadRegedit("Torrozo", "Database_Port");
                string dbUser = RegEdit.ReadRegedit("Torrozo", "Database_User");
                string dbPwd = RegEdit.ReadRegedit("Torrozo", "Database_Pwd");
                string dbName = RegEdit.ReadRegedit("Torrozo", "Database_Name");
                // CommandTimeout and Timeout are in seconds, so a slow query or an unreachable
                // server fails after about ten seconds rather than blocking callers while the lock
                // is held.
                return string.Format(
                    "Server={0};Port={1};User Id={2};Password={3};Database={4};Enlist=true;CommandTimeout=10;Timeout=10;",
                    dbIp, dbPort, dbUser, dbPwd,dbName);
            }
        }

        /// <summary>
        /// 创建一个数据库的连接
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        protected static bool CreateConnection(out string reason)
        {
            lock (_dbLocker)
            {
                // The old connection is closed and dropped before the new one is opened, so a
                // failure here leaves _conn null, never holding a stale connection.
                CONTEXT.WriteLog("Charting工具开始创建Charting工具的数据库连接");
                reason = string.Empty;
                if (_conn != null)
                {
                    _conn.Close();
                    _conn = null;
                }

                string connectionString = ChartingBaseViewModel.ServerName;
                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    throw new ArgumentNullException("ConnectionString");
                }

                try
                {
                    NpgsqlConnection conn = new NpgsqlConnection(connectionString);
                    conn.Open();
                    // _conn is assigned only after Open succeeds, so it never refers to a
                    // connection that failed to open.
                    _conn = conn;
                }
                catch (Exception e)
                {
                    // The caller gets the exception message through reason, and false is returned,
                    // without rethrowing.
                    reason = e.Message;
                    // The password value, up to the next semicolon, is masked in any letter case
                    // before the connection string goes to the log.
                    string safeConnectionString = Regex.Replace(connectionString, "Password=[^;]*", "Password=***", RegexOptions.IgnoreCase);
                    CONTEXT.WriteLog(e, string.Format("Charting工具创建PostgreSQL数据库连接失败，连接字段: 【{0}】", safeConnectionString));
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 执行SQL语句，无返回
        /// </summary>
        /// <param name="cmdText"></param>
        public static void ExecuteNonQuery(string cmdText)
        {
            string reason;
            lock (_dbLocker)
            {
                // The null check sits inside the lock, so no other thread's failed reconnect can
                // leave _conn null after it; CreateConnection takes the same lock, which is
                // re-entrant.
                if (_conn == null && !CreateConnection(out reason))
                    return;

                // The shared connection can be closed by the server or by a failed command, so it
                // is reopened on demand. An exception from Open or from the command reaches the
                // caller, since this method has no catch.
                if (_conn.State != ConnectionState.Open)
                    _conn.Open();

                using (NpgsqlCommand cmd = new NpgsqlCommand(cmdText, _conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 执行 SQL 语句，返回 DataSet
        /// </summary>
        /// <param name="cmdText">SQL语句</param>
        /// <param name="p">不定变量</param>
        /// <returns></returns>
        public static DataSet ExecuteDataset(string cmdText, params object[] p)
        {
            DeviceTimer sw = new DeviceTimer();
            sw.Start(0);
            string reason;
            // Created outside the lock because it is the value returned, and Fill adds one table
            // to it for each result set.
            DataSet ds = new DataSet();
            lock (_dbLocker)
            {
                // Checked under the lock, as in ExecuteNonQuery.
                if (_conn == null && !CreateConnection(out reason))
                    return null;

                using (NpgsqlCommand sqlCmd = new NpgsqlCommand())
                {
                    try
                    {
                        if (_conn.State != ConnectionState.Open)
                            _conn.Open();
                        // Each value in p becomes an unnamed parameter, in the order given, and a
                        // null p adds none.
                        sqlCmd.Parameters.Clear();
                        sqlCmd.Connection = _conn;
                        sqlCmd.CommandText = cmdText;
                        sqlCmd.CommandType = CommandType.Text;
                        if (p != null)
                        {
                            foreach (var v in p)
                                sqlCmd.Parameters.AddWithValue(string.Empty, v);
                        }

                        using (NpgsqlDataAdapter sda = new NpgsqlDataAdapter(sqlCmd))
                        {
                            sda.Fill(ds);
                        }
                    }
                    catch (Exception e)
                    {
                        // SQLSTATE 42P01 means an undefined table, and a missing day table is
                        // expected. The error is only logged, the connection is kept, and the
                        // empty DataSet is returned.
                        if (e is PostgresException && string.Compare((e as PostgresException).SqlState, "42P01", true) == 0)
                        {
                            //说明找不到这个表
                            string error = string.Format("执行SQL：【{0}】 发生Table不存在", cmdText);
                            CONTEXT.WriteLog(error);
                        }
                        else
                        {
                            // Any other error rebuilds the connection at once. If that reconnect
                            // fails, _conn stays null and the next call tries again.
                            CreateConnection(out reason);
                            string error = string.Format("执行SQL：【{0}】 发生异常，重新创建数据库连接", cmdText);
                            CONTEXT.WriteLog(e, error);
                            // Only SQL the server refuses (SQLSTATE class 42, a missing column,
                            // say) gives an empty DataSet; any other failure (a dropped
                            // connection, say) gives null, so callers see the query fail.
                            if (!(e is PostgresException && (e as PostgresException).SqlState.StartsWith("42")))
                                ds = null;
                        }
                    }
                }
            }
            // On an SQL error the DataSet returned is empty, not null; null is returned when no
            // connection can be made or the query fails otherwise.
            return ds;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so the value stays inside a '...' literal, e.g. it's
            // becomes it''s. A null input returns null, which string.Format writes as an empty
            // string.
            return value == null ? null : value.Replace("'", "''");
        }

        #region Decorate
        /// <summary>
        /// 获取工艺Run所对应的工艺处理数据
        /// </summary>
        /// <param name="recipeRunGuid"></param>
        /// <returns></returns>
        public List<RecipeSyncPoint> GetRecipeStepInfo(string recipeRunGuid)
        {
            List<RecipeSyncPoint> returnDatas = new List<RecipeSyncPoint>();
   
            try
            {
                string sql = string.Format("SELECT * FROM \"SusceptorData\" where \"SusceptorId\"= '{0}' and \"ItemType\" = '{1}' order by \"Time\" asc;",
                    EscapeSqlLiteral(recipeRunGuid), "RecipeStepStart");
               
                // The list always starts with this placeholder at DateTime.MinValue, so it holds
                // at least one entry even when no row is read or an error occurs. Real steps
                // follow from index 1, in ascending time.
                returnDatas.Add(new RecipeSyncPoint()
                {
                    StepTime = DateTime.MinValue,
                    StepName = "NULL"
                });
                //for now, we only care about the start of a step
                DataSet ds = ChartingBaseViewModel.ExecuteDataset(sql);
                // A null DataSet, returned when no connection can be made, leaves only the
                // placeholder.
                if (null != ds && null != ds.Tables)
                {
                    if (ds.Tables.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            DataRow dr = ds.Tables[0].Rows[i];
                            // Time is converted through its string form. A value that cannot be
                            // parsed jumps to the catch, and the steps added before it are kept.
                            DateTime stepStartTime = Convert.ToDateTime(dr["Time"].ToString());
                            string stepName = dr["ItemRemark"].ToString();
                            // A fixed prefix is removed from the remark, so only the text after it
                            // becomes the step name. Remarks without that prefix are kept whole.
                            if (stepName.StartsWith("工艺运行中：开始"))
                                stepName = stepName.Replace("工艺运行中：开始", string.Empty);

                            returnDatas.Add(new RecipeSyncPoint()
                            {
                                StepTime = stepStartTime,
                                StepName = stepName
                            });
                        }
                    }
                }

            }
            catch (Exception e)
            {
                CONTEXT.WriteLog(e, string.Format("获取工艺Run编号{0}的工艺处理数据发生异常", recipeRunGuid));
            }
            return returnDatas;
        }

        /// <summary>
        /// Holds one RecipeRunHistory row. Every field is filled with ToString, so a database NULL
        /// arrives as an empty string, and the times stay in the text form the server value gives.
        /// </summary>
        public class SusceptorDataModel
        {
            public string RecipeRunGuid { get; set; }//Recipe Run的编号
            public string SusceptorId { get; set; }//所使用的Susceptor编号
            public string UserDefinedId { get; set; }//所使用的Susceptor的ID号，用以区分不同的Susceptor
            public string RecipeName { get; set; }//Recipe名称
            public string RecipeShortName
            {
                get
                {
                    // A name starting with 14 digits and an underscore has its first 15
                    // characters dropped, e.g. "20240101120000_Growth" becomes "Growth"; shorter
                    // or non-matching names are returned unchanged.
                    if (!string.IsNullOrEmpty(RecipeName) && Regex.IsMatch(RecipeName, @"^\d\d\d\d\d\d\d\d\d\d\d\d\d\d_") && RecipeName.Length > 15)
                        return RecipeName.Substring(15);
                    else
                        return RecipeName;
                }
            }
            public string ProcessBeginTime { get; set; }//Recipe Run开始时间
            public string ProcessEndTime { get; set; }//Recipe Run结束时间
            public string ProcessIn { get; set; }//Recipe Run工艺腔室编号
            public string SusceptorStatus { get; set; }//Recipe Run状态
            public string WaferOnSusceptor { get; set; }//被处理的Wafer编号，多个Wafer编号之间通过"+"连接

            public string Description { get; set; }//Recipe Run备注
        }
        /// <summary>
        /// 根据条件，读取石墨盘使用的数目
        /// </summary>
        /// <param name="begin">起始时间</param>
        /// <param name="end">终止时间</param>
        /// <param name="processIn">处理的腔体</param>
        /// <returns></returns>
        public List<SusceptorDataModel> GetSusceptorList(DateTime begin, DateTime end, string processIn)
        {
            // Empty strings switch the last three filters off, so only the time range and the
            // chamber filter the query.
            return GetSusceptorList(begin, end, processIn, "", "", "");
        }
        public List<SusceptorDataModel> GetSusceptorList(DateTime begin, DateTime end, string processIn, string recipeName, string description, string userDefinedId)
        {
            List<SusceptorDataModel> returnDatas = new List<SusceptorDataModel>();
            
            try
            {
                // Both ends of the range are inclusive and include milliseconds. Each non-empty
                // filter adds one AND equality clause; for example, processIn "PM1" with the other
                // filters empty adds only and "ProcessIn" = 'PM1' before the ORDER BY.
                string sql = string.Format(@"SELECT * FROM ""RecipeRunHistory"" where ""ProcessBeginTime"" >= '{0}' and ""ProcessBeginTime"" <= '{1}' {2} {3} {4} {5} order by ""ProcessBeginTime"" asc;",
                    begin.ToString("yyyy/MM/dd HH:mm:ss.fff"),
                    end.ToString("yyyy/MM/dd HH:mm:ss.fff"),
                    string.IsNullOrEmpty(processIn) ? "" : string.Format(" and \"ProcessIn\" = '{0}'", EscapeSqlLiteral(processIn)),
                    string.IsNullOrEmpty(recipeName) ? "" : string.Format(" and \"RecipeName\" = '{0}'", EscapeSqlLiteral(recipeName)),
                    string.IsNullOrEmpty(description) ? "" : string.Format(" and \"Description\" = '{0}'", EscapeSqlLiteral(description)),
                    string.IsNullOrEmpty(userDefinedId) ? "" : string.Format(" and \"UserDefinedId\" = '{0}'", EscapeSqlLiteral(userDefinedId)));
                // Any exception while reading, a null DataSet included, is caught below, and the
                // list then returns with the rows mapped before it.
                using (DataSet ds = ExecuteDataset(sql))
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        DataRow dr = ds.Tables[0].Rows[i];

                        string susceptorStatus = dr["SusceptorStatus"].ToString();
                        
                        returnDatas.Add(new SusceptorDataModel
                        {
                            RecipeRunGuid = dr["RecipeRunGuid"].ToString(),
                            Description = dr["Description"].ToString(),
                            ProcessBeginTime = dr["ProcessBeginTime"].ToString(),
                            ProcessEndTime = dr["ProcessEndTime"].ToString(),
                            ProcessIn = dr["ProcessIn"].ToString(),
                            RecipeName = dr["RecipeName"].ToString(),
                            SusceptorId = dr["SusceptorId"].ToString(),
                            UserDefinedId = dr["UserDefinedId"].ToString(),
                            SusceptorStatus = susceptorStatus,
                            WaferOnSusceptor = dr["WafersOnSusceptor"].ToString(),
                        });
                    }
                }
            }
            catch (System.Exception e)
            {
                // Logged only, and the caller gets whatever was added to the list before the
                // failure.
                CONTEXT.WriteLog(e, string.Format("获取{0}~{1}期间，{2}处理，工艺程序为{3}的石墨盘记录发生错误", begin, end, processIn, recipeName));
            }
            return returnDatas;
        }
        #endregion

        #region Charting

        /// <summary>
        /// Reads each requested signal between from and to, querying one table per calendar day. It
        /// returns false on the first exception and keeps the series read before it in returnDatas,
        /// and returns true otherwise, even when no rows were found.
        /// </summary>
        public bool GetDbData(string chamId, DateTime from, DateTime to, IEnumerable<string> dataIdList, out Dictionary<string, DataItem> returnDatas)
        {
            returnDatas = new Dictionary<string, DataItem>();
            // Midnight of the first day. The loop moves begin forward one day at a time while it
            // is earlier than to.
            DateTime begin = new DateTime(from.Year,from.Month,from.Day);
            while (begin < to)
            {
                //读取起始时间的0:0:0.000处数据
                DateTime tb = begin.Year == from.Year && begin.Month == from.Month && begin.Day == from.Day ? from : new DateTime(begin.Year, begin.Month, begin.Day, 0,0,0,0);
                //读取起始时间的23:59:59.999处数据
                DateTime te = begin.Date == to.Date ? to :new DateTime(begin.Year, begin.Month, begin.Day, 23,59,59,999);

                try
                {
                    string sql = "select time AS InternalTimeStamp";
                    // Distinct keeps a repeated id from being selected twice and from causing a
                    // duplicate-key error on returnDatas.Add.
                    foreach (string st in dataIdList.Distinct())
                    {
                        // Virtual device names are left out of the SELECT because they are not
                        // columns of the day table. Each id is selected once a day, and its
                        // DataItem is added on the first day only.
                        if (!st.Contains("PM.VirtualDevice"))
                        {
                            if (!returnDatas.Keys.Contains(st))
                                returnDatas.Add(st, new DataItem()
                                {
                                    DataName = st,
                                    RawData = new List<float>(),
                                    TimeStamp = new List<DateTime>()
                                });

                            // Each id is a quoted identifier, with any embedded double quote
                            // doubled, so the result column name equals the returnDatas key.
                            sql += "," + string.Format(@"""{0}""", st.Replace("\"", "\"\""));
                        }
                    }

                    // The time column holds DateTime ticks, so the bounds are tick counts. The
                    // lower bound is exclusive, so a row stamped exactly at tb is not read.
                    sql += string.Format(@" from ""{0}"" where time > {1} and time <= {2} order by time asc;", (begin.ToString("yyyyMMdd") + "." + chamId.ToString()).Replace("\"", "\"\""), tb.Ticks, te.Ticks);

                    using (DataSet ds = ExecuteDataset(sql))
                    {
                        // A day with no rows adds nothing, and the loop moves to the next day. A
                        // missing day table arrives here as an empty DataSet from ExecuteDataset.
                        if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        {
                            begin += new System.TimeSpan(1, 0, 0, 0);
                            continue;
                        }
                        DateTime time = new DateTime();
                        // Maps each column position to its name, so values in the row loop are
                        // found by index and written to the series with the same key.
                        Dictionary<int, string> columnIds= new Dictionary<int, string>();
                        for (int k = 0; k < ds.Tables[0].Columns.Count; k++)
                        {
                            columnIds.Add(k, ds.Tables[0].Columns[k].ColumnName);
                        }

                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            DataRow dr = ds.Tables[0].Rows[i];
                            for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                            {
                                if (j == 0)
                                {
                                    //Internaltimestamp是第一列
                                    long tickc = (long)dr[j];
                                    // The first column is always the tick value, so each row's
                                    // timestamp is set before that row's signal columns are read.
                                    time = new DateTime(tickc);
                                }
                                else
                                {
                                    string colName = columnIds[j];

                                    if (dr[j] == null || dr[j] is DBNull)
                                    {
                                        // A NULL value is stored as 0 instead of being skipped, so
                                        // each series gets exactly one sample for every row and
                                        // RawData stays the same length as TimeStamp.
                                        returnDatas[colName].RawData.Add(0.0f);
                                        returnDatas[colName].TimeStamp.Add(time);
                                    }
                                    else if (dr[j] is bool)
                                    {
                                        returnDatas[colName].RawData.Add((bool)dr[j] ? 1.0f : 0.0f);
                                        returnDatas[colName].TimeStamp.Add(time);
                                    }
                                    else
                                    {
                                        // Other values are parsed from their string form with the
                                        // current culture. A value that cannot be parsed throws,
                                        // which makes the whole method return false.
                                        returnDatas[colName].RawData.Add(float.Parse(dr[j].ToString()));
                                        returnDatas[colName].TimeStamp.Add(time);
                                    }
                                }
                            }
                        }

                        ds.Clear();
                        // The day's rows are released before the next day is read, so only one
                        // day's table stays in memory at a time.
                        GC.Collect();
                    }
                }
                catch (Exception e)
                {
                    CONTEXT.WriteLog(e);
                    return false;
                }

                begin += new System.TimeSpan(1, 0, 0, 0);
            }
            return true;
        }
        /// <summary>
        /// Fills dataList with every column of the chamber's table for beginTime's date, then with
        /// the chamber's virtual devices. It sets reason to the exception message on failure, and
        /// keeps whatever was added before the exception.
        /// </summary>
        public void ReadDbDataNameList(DateTime beginTime,  string whichCham, out string reason, out List<string> dataList, out Dictionary<string, Tuple<string, List<string>>> virtualDeviceList)
        {
            dataList = new List<string>();
            virtualDeviceList = new Dictionary<string, Tuple<string, List<string>>>();
            reason = string.Empty;
            try
            {
                // Built the same way as the table name in GetDbData, e.g. "20240101.PM1" for
                // chamber "PM1". Only the date part of beginTime is used.
                string tableName = beginTime.ToString("yyyyMMdd.") + whichCham;

                // The table and column comments are also selected, but only column_name is read
                // from the result.
                string sql = string.Format("select cols.column_name, (select pg_catalog.obj_description(oid) from pg_catalog.pg_class c where c.relname=cols.table_name) as table_comment ,(select pg_catalog.col_description(oid,cols.ordinal_position::int) from pg_catalog.pg_class c where c.relname=cols.table_name) as column_comment from information_schema.columns cols where cols.table_name='{0}';",
                    EscapeSqlLiteral(tableName));
                using (DataSet ds = ExecuteDataset(sql))
                {
                    // Every column is listed, the time column among them, in the order the server
                    // returns them.
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        dataList.Add(ds.Tables[0].Rows[i]["column_name"].ToString());
                }

                // Virtual devices are looked up only when the day table has columns, so a day
                // without data returns an empty list.
                if (dataList.Count > 0)
                {
                    //开始读取Virtual Device的相关数据
                    string sqlVirtualDevice = string.Format("SELECT \"DeviceName\", \"FunctionBlock\" FROM \"VirtualDevice\" where \"ChamberID\" = '{0}';", EscapeSqlLiteral(whichCham));
                    bool dataValid = false;
                    using (DataSet dsVirtualDevice = ExecuteDataset(sqlVirtualDevice))
                    {
                        for (int i = 0; i < dsVirtualDevice.Tables[0].Rows.Count; i++)
                        {
                            string virtualDiveceId = "PM.VirtualDevice." + dsVirtualDevice.Tables[0].Rows[i]["DeviceName"].ToString();
                            string virtualDeviceDes = dsVirtualDevice.Tables[0].Rows[i]["FunctionBlock"].ToString();

                            List<string> vidReferenceData = new List<string>();
                            // Finds the PM.<part>.<part> references inside the device's function
                            // text, e.g. "PM.Heater.Temp" in "PM.Heater.Temp*2".
                            MatchCollection mc = Regex.Matches(virtualDeviceDes, @"PM(\.\w+)+");
                            foreach (var m in mc)
                            {
                                vidReferenceData.Add(m.ToString());
                            }

                            dataValid = true;
                            dataList.Add(virtualDiveceId);
                            // A DeviceName that appears twice makes Dictionary.Add throw, which
                            // ends the method through the catch, with the devices read before it
                            // kept.
                            virtualDeviceList.Add(virtualDiveceId, new Tuple<string, List<string>>(virtualDeviceDes, vidReferenceData));
                        }
                    }

                    if (!dataValid)
                    {
                        // When the chamber has no virtual devices, the bare "PM.VirtualDevice"
                        // name is added instead. GetDbData leaves any name containing it out of
                        // the SELECT.
                        dataList.Add("PM.VirtualDevice");
                    }
                }
            }
            catch (Exception e)
            {
                reason = e.Message;
                CONTEXT.WriteLog(e, string.Format("获取{0} {1}数据库变量名列表发生异常", whichCham, beginTime.ToString("yyyy/MM/dd HH:mm:ss")));
            }
        }

        /// <summary>
        /// 读取wafer的展示列表放在在Display推荐的数据
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="ProcessIn"></param>
        /// <returns></returns>
        public string GetWaferDisplayIndex(DateTime startTime, string ProcessIn)
        {
            // Returned unchanged, as an empty string, when no run matches or the read fails.
            string displayIndex = string.Empty;
            try
            {
                // The run is found by its begin time compared to the second and by its chamber. If
                // several runs match, the subquery is rejected by the server, and the method
                // returns an empty string through the catch.
                string sql = string.Format(@"SELECT ""DisplayIndex"" FROM ""WaferDisplayIndex"" WHERE ""Id"" =( SELECT ""RecipeRunGuid"" FROM ""RecipeRunHistory"" where to_char(""ProcessBeginTime"",'yyyy-MM-DD HH24:MI:SS') = '{0}' and ""ProcessIn""='{1}');", startTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSqlLiteral(ProcessIn));
                using (DataSet ds = ExecuteDataset(sql))
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        displayIndex = ds.Tables[0].Rows[0]["DisplayIndex"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                CONTEXT.WriteLog(e, "数据库读取wafer排序信息失败");
            }
            return displayIndex;
        }
        /// <summary>
        /// 平台返回的Wafer排列顺序
        /// </summary>
        public string WaferDisplayIndex { get; set; }
        #endregion Charting
    }
}
