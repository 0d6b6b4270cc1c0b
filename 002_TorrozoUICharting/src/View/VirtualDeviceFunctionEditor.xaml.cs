/*
 * Window for writing and storing the formula of a virtual device in the current data source's
 * chamber. Opened with an empty name, it shows a sample formula; opened with a name, it loads that
 * device's stored formula and modification time in the background. Saving runs an embedded SQL
 * resource and replaces the device's row in the VirtualDevice table. It then updates the data
 * source's in-memory Datas and, for a PostgreSqlDataSource, its VirtualDeviceTable, and refreshes
 * the parent window's tree. The name passed in has no "PM.VirtualDevice." prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Torrozo.UI.Charting.ViewModel;
using Npgsql;
using Torrozo.UI.Charting.Model;
using System.Data;
using System.Threading.Tasks;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// VirtualDeviceFunctionEditor.xaml 的交互逻辑
    /// </summary>
    public partial class VirtualDeviceFunctionEditor : Window
    {
        /// <summary>
        /// _varName is the name the editor was opened with and never changes; the edited name is
        /// read from deviceNameBox on save.
        /// </summary>
        DataSelectFrame _parentWindow; string _varName;
        public VirtualDeviceFunctionEditor(string varName, DataSelectFrame parentWindow)
        {
            InitializeComponent();
            _parentWindow = parentWindow;
            _varName = varName;
            this.Loaded += VirtualDeviceFunctionEditor_Loaded;
        }

        /// <summary>
        /// Doubles single quotes so a value fits inside a '...' literal in the formatted SQL, for
        /// example a'b becomes a''b. Null is passed through unchanged.
        /// </summary>
        static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        void VirtualDeviceFunctionEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // The keys of the current data source's items are handed to the formula box as its hot
            // words.
            textBox.SetHotWords(CommonViewModel.Instance.CurrentSelectedDataSource.Datas.Keys.ToList());
            if(string.IsNullOrWhiteSpace(_varName))
            {
                // A new device gets the current time in the label and a sample formula that reads
                // a PM path and returns value.
                this.timeLabel.Content = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                textBox.Text = @"//名称：Example.TMGa_1.Press
//作者：administrator
//时间：2014/03/18
//描述：TMGa_1源瓶的虚拟压力读值（tor）

var1 = PM.PCs.P_TMGa_1_Press.Feedback; //unit: mbar
var2 = var1 * 1.33;
value = var2;
return value;";
            }
            else
            {
                this.deviceNameBox.Text = _varName;
                // Reading runs off the UI thread, and all control updates go through the
                // Dispatcher. If no row matches or the query fails, the "正在读取..." text is
                // cleared, so it can't be saved as the formula, and the error is shown.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        this.Dispatcher.Invoke(new Action(() => { textBox.Text = "正在读取..."; }));
                        // Selects by chamber and original device name; only the first returned row
                        // is read.
                        string sql = string.Format("SELECT \"DeviceName\", \"LastModifyDate\", \"FunctionBlock\" FROM \"VirtualDevice\" where \"ChamberID\"='{0}' and \"DeviceName\"='{1}'", EscapeSql(CommonViewModel.Instance.CurrentSelectedDataSource.ChamberName), EscapeSql(_varName));
                        DataSet ds = ChartingBaseViewModel.ExecuteDataset(sql);
                        var lastTime = ds.Tables[0].Rows[0]["LastModifyDate"].ToString();
                        var funcCode = ds.Tables[0].Rows[0]["FunctionBlock"].ToString();

                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            this.timeLabel.Content = lastTime;
                            textBox.Text = funcCode;
                        }));
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            textBox.Text = string.Empty;
                            MessageBox.Show("公式读取失败\n\n" + ex.Message, "公式编辑", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        }));
                    }
                });
            }
        }

        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var chamberName = CommonViewModel.Instance.CurrentSelectedDataSource.ChamberName;
                var varExp = textBox.Text;
                string deviceName = deviceNameBox.Text.Trim();
                if (string.IsNullOrWhiteSpace(deviceName))
                {
                    MessageBox.Show("变量名称为空", "输入错误", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                if (string.IsNullOrEmpty(varExp))
                {
                    MessageBox.Show("变量公式为空", "输入错误", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // If the resource is absent the stream is null and the StreamReader constructor
                // throws, which ends in the failure message below.
                var stream = assembly.GetManifestResourceStream("DataAnalysisControl.VirtualDataTable.sql");
                using (var sr = new System.IO.StreamReader(stream))
                {
                    string sql = sr.ReadToEnd();
                    ChartingBaseViewModel.ExecuteNonQuery(sql);
                }
                // The DELETE matches the original name and the INSERT uses the edited one, so a
                // rename replaces the old row instead of leaving both. The date uses the same
                // yyyy/MM/dd HH:mm:ss text shown in the time label.
                string sqlStr = string.Format("DELETE FROM \"VirtualDevice\" where \"ChamberID\" ='{0}' and \"DeviceName\" = '{1}';\nINSERT INTO \"VirtualDevice\"(\"ChamberID\", \"DeviceName\", \"LastModifyDate\", \"FunctionBlock\") VALUES ('{2}', '{3}', '{4}', '{5}');",
                                                    EscapeSql(chamberName), EscapeSql(_varName), EscapeSql(chamberName), EscapeSql(deviceName), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), EscapeSql(varExp));

                ChartingBaseViewModel.ExecuteNonQuery(sqlStr);

                var dataSource = CommonViewModel.Instance.CurrentSelectedDataSource;

                // The in-memory key is the trimmed name with the PM.VirtualDevice. prefix.
                // Datas.Add throws if that key already exists, and the exception goes to the catch
                // below.
                string varName = "PM.VirtualDevice." + deviceName;
                if (string.IsNullOrEmpty(this._varName))
                {
                    // The new item starts with empty value and timestamp lists.
                    dataSource.Datas.Add(varName, new DataItem { DataName = varName, RawData = new List<float>(), TimeStamp = new List<DateTime>() });

                    if (dataSource is PostgreSqlDataSource)
                    {
                        List<string> refs = new List<string>();
                        // Collects each PM path the formula names, stored with the formula as its
                        // references. Example: in "var1 = PM.PCs.P_TMGa_1_Press.Feedback;" the
                        // match is PM.PCs.P_TMGa_1_Press.Feedback, since \w+ stops at the
                        // semicolon.
                        var match = System.Text.RegularExpressions.Regex.Matches(varExp, @"PM(\.\w+)+");
                        foreach (var m in match)
                        {
                            refs.Add(m.ToString());
                        }
                        var pgDataSource = (dataSource as PostgreSqlDataSource);
                        pgDataSource.VirtualDeviceTable.Add(varName, new Tuple<string, List<string>>(varExp, refs));
                    }
                }
                else
                {
                    string oldVarName = "PM.VirtualDevice." + this._varName;
                    // For an existing device the entry under the old name is removed first. A
                    // rename therefore moves it, and an unchanged name is replaced with a fresh,
                    // empty item.
                    if (dataSource.Datas.ContainsKey(oldVarName)) dataSource.Datas.Remove(oldVarName);
                    dataSource.Datas.Add(varName, new DataItem { DataName = varName, RawData = new List<float>(), TimeStamp = new List<DateTime>() });
                    if (dataSource is PostgreSqlDataSource)
                    {
                        List<string> refs = new List<string>();
                        var match = System.Text.RegularExpressions.Regex.Matches(varExp, @"PM(\.\w+)+");
                        foreach (var m in match)
                        {
                            refs.Add(m.ToString());
                        }
                        var pgDataSource = (dataSource as PostgreSqlDataSource);
                        // The formula table works the same way: the old entry goes before the new
                        // one is added, so an unchanged name does not throw on Add.
                        if (pgDataSource.VirtualDeviceTable.ContainsKey(oldVarName)) pgDataSource.VirtualDeviceTable.Remove(oldVarName);
                        pgDataSource.VirtualDeviceTable.Add(varName, new Tuple<string, List<string>>(varExp, refs));
                    }
                }
                // The tree is rebuilt after the in-memory changes so it lists the new or renamed
                // device.
                this._parentWindow.UpdateTreeView(CommonViewModel.Instance.CurrentSelectedDataSourceName);
                MessageBox.Show("保存成功！", "公式编辑", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                // The window closes only after a save; after the empty-name and empty-formula
                // messages and after a failed save it stays open, with the formula as typed.
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("公式保存失败\n\n" + ex.Message, "公式编辑", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
