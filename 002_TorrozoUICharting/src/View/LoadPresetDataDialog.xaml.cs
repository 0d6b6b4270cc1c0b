/*
 * Manages named chart presets kept in one XML file under the user's APPDATA folder: it lists them,
 * applies one to the selected data source, deletes one, or saves the current series as a new one.
 * On load, the file is first created from an embedded template if it is missing. Then every
 * /Torrozo/DataPreset/Data element becomes a PresetDataItem in DataSets, which grid1 binds to.
 * Each button handler reads the file again from disk. Delete and save write the file back and
 * rerun the load handler to refresh the list. Preset names reach XPath queries only through
 * XPathLiteral, and failures inside the try blocks are logged, not shown.
 */
using Torrozo.UI.Charting.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// LoadPresetDataDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LoadPresetDataDialog : Window
    {
        public LoadPresetDataDialog()
        {
            InitializeComponent();

            // DataSets is created before Loaded fires, so the load handler only has to clear and
            // refill it.
            DataSets = new ObservableCollection<PresetDataItem>();
            this.Loaded += new RoutedEventHandler(LoadPresetDataDialog_Loaded);
            
        }

        void LoadPresetDataDialog_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every handler rebuilds this same path, so they all read and write the one file.
                string path = Environment.GetEnvironmentVariable("APPDATA") + "\\DataAnalysis\\ChartingPresetSetting.xml";

                FileInfo fileinfo = new FileInfo(path);
                // The folder must exist before the template is saved into it below.
                if (!fileinfo.Directory.Exists)
                {
                    fileinfo.Directory.Create();
                }

                if (!fileinfo.Exists)
                {
                    //copy模板文件
                    Assembly assembly = this.GetType().Assembly;
                    using (Stream stream = assembly.GetManifestResourceStream("DataAnalysisControl.Charting.View.ChartingPresetSetting.xml"))
                    {
                        int lenght = (int)stream.Length;
                        byte[] data = new byte[lenght];
                        stream.Read(data, 0, lenght);

                        string templateContent = Encoding.UTF8.GetString(data);
                        XmlDocument templateDoc = new XmlDocument();
                        // Parsing the template before saving means only a well-formed document is
                        // written; LoadXml throws otherwise, and the catch logs it.
                        templateDoc.LoadXml(templateContent);

                        templateDoc.Save(path);
                    }
                }

                // Clearing first lets delete and save rerun this handler without listing any
                // preset twice.
                DataSets.Clear();

                XmlDocument dom = new XmlDocument();
                dom.Load(Environment.GetEnvironmentVariable("APPDATA") + "\\DataAnalysis\\ChartingPresetSetting.xml");

                foreach (XmlElement dataNode in dom.SelectNodes("/Torrozo/DataPreset/Data"))
                {
                    // A missing Name becomes an empty string. A missing or empty CreateTime is
                    // shown as the current time, which is never written back to the file.
                    string name = dataNode.HasAttribute("Name") ? dataNode.Attributes["Name"].Value : "";
                    string createtime = dataNode.HasAttribute("CreateTime") ? dataNode.Attributes["CreateTime"].Value : "";
                    if (string.IsNullOrEmpty(createtime))
                        createtime = DateTime.Now.ToString();
                    DataSets.Add(new PresetDataItem { Name = name ,CreateTime= createtime});
                }
            }
            catch (Exception ee)
            {
                // On any failure the list keeps whatever entries were added before the exception.
                DataAnalysisControl.Core.CONTEXT.WriteLog(ee);
            }

            // The binding is set even after a failure, so the grid still shows DataSets.
            grid1.DataContext = this; 
        }

        public ObservableCollection<PresetDataItem> DataSets { get; set; }

        /// <summary>
        /// Picks a quote style that XPath can parse. For example, abc gives 'abc'; it's gives
        /// "it's"; and a'b"c, which holds both quote kinds, gives concat('a',"'",'b"c'). A null
        /// value becomes ''.
        /// </summary>
        private static string XPathLiteral(string value)
        {
            if (value == null)
                value = "";
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// The button's Tag carries the preset name. Each Item child stores a series key as its
        /// text, plus optional display, color, scale and width attributes, which are applied to
        /// whichever data source is selected now.
        /// </summary>
        private void OnLoadData(object sender, RoutedEventArgs e)
        {
            try
            {
                string dataSetName = (string)((Button)sender).Tag;

                XmlDocument dom = new XmlDocument();
                dom.Load(Environment.GetEnvironmentVariable("APPDATA") + "\\DataAnalysis\\ChartingPresetSetting.xml");
                foreach (XmlElement itemNode in dom.SelectNodes(string.Format("/Torrozo/DataPreset/Data[@Name={0}]/Item", XPathLiteral(dataSetName))))
                {
                    string displayName = itemNode.HasAttribute("DisplayName") ? itemNode.Attributes["DisplayName"].Value : "";
                    string name = itemNode.InnerText;
                    // These defaults mirror a plain series: black, factor 1.0, offset 0.0, width
                    // 1.
                    string lineColor = itemNode.HasAttribute("LineColor") ? itemNode.Attributes["LineColor"].Value : "#FF000000";
                    string factor = itemNode.HasAttribute("Factor") ? itemNode.Attributes["Factor"].Value : "1.0";
                    string offset = itemNode.HasAttribute("Offset") ? itemNode.Attributes["Offset"].Value : "0.0";
                    string lineWidth = itemNode.HasAttribute("LineWidth") ? itemNode.Attributes["LineWidth"].Value : "1";

                    var vm = CommonViewModel.Instance;
                    var dataSource = vm.CurrentSelectedDataSource;
                    // With no selected data source, the dialog closes and nothing is added.
                    if (dataSource == null)
                    {
                        this.Close();
                        return;
                    }

                    bool alreadyAdded = false;
                    // The duplicate check runs only when the key exists in Datas. A series counts
                    // as a duplicate only if it has both the same source and the same name.
                    if (dataSource.Datas.ContainsKey(name))
                    {
                        

                        foreach (MyLineSeries series in vm.RenderableSeries)
                        {
                            if (series.DataSource == dataSource && series.SeriesName == name)
                            {
                                alreadyAdded = true;
                                break;
                            }
                        }
                    }

                    // The width is rounded half up: "2.6" gives (int)3.1 = 3, and "1" gives 1.
                    if (!alreadyAdded)
                        vm.AddDataSeries(dataSource.Title, name, displayName, (Color)ColorConverter.ConvertFromString(lineColor),
                            Convert.ToSingle(factor), Convert.ToSingle(offset), (int)(Convert.ToDouble(lineWidth) + 0.5));
                }

                this.Close();
            }
            catch (Exception ee)
            {
                DataAnalysisControl.Core.CONTEXT.WriteLog(ee);
            }
        }

        /// <summary>
        /// The confirmation comes before the try block, so answering No leaves the file untouched.
        /// </summary>
        private void OnDeleteData(object sender, RoutedEventArgs e)
        {
            string dataSetName = (string)((Button)sender).Tag;
            if (MessageBox.Show(string.Format("是否删除预设值的数据组'{0}'？", dataSetName),
                "预设值数据", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            try
            {
                XmlDocument dom = new XmlDocument();
                string file = Environment.GetEnvironmentVariable("APPDATA") + "\\DataAnalysis\\ChartingPresetSetting.xml";
                dom.Load(file);
                XmlNode deleteNode = dom.SelectSingleNode(string.Format("/Torrozo/DataPreset/Data[@Name={0}]", XPathLiteral(dataSetName)));
                // If no preset has that name, the file is still saved, unchanged.
                if (deleteNode != null)
                    deleteNode.ParentNode.RemoveChild(deleteNode);
                
                dom.Save(file);

                // The load handler ignores its sender and args, so passing nulls just reloads the
                // list.
                LoadPresetDataDialog_Loaded(null, null);
            }
            catch (Exception ee)
            {
                DataAnalysisControl.Core.CONTEXT.WriteLog(ee);
            }
        }

        public class PresetDataItem
        {
            public string Name { get; set; }
            public string CreateTime { get; set; }
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Saving is possible only once a preset name has been typed.
            button1.IsEnabled = !string.IsNullOrEmpty(textBox1.Text);
        }

        /// <summary>
        /// Writes one Data element holding one Item per distinct series name. An existing preset
        /// with the same name is replaced only after the user confirms; answering No returns with
        /// the dialog still open.
        /// </summary>
        private void SaveCurrentSeriesConfiguration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string dataSetName = textBox1.Text;
                
                XmlDocument dom = new XmlDocument();

                string file = Environment.GetEnvironmentVariable("APPDATA") + "\\DataAnalysis\\ChartingPresetSetting.xml";
                dom.Load(file);
                XmlNode deleteNode = dom.SelectSingleNode(string.Format("/Torrozo/DataPreset/Data[@Name={0}]", XPathLiteral(dataSetName)));
                if (deleteNode != null)
                {
                    if (MessageBox.Show(string.Format("预设名称‘{0}’已存在，是否覆盖？", dataSetName),
                        "保存设置", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                        return;

                    deleteNode.ParentNode.RemoveChild(deleteNode);
                }

                XmlElement newNode = dom.CreateElement("Data");
                // The new preset is appended last. This step needs /Torrozo/DataPreset to exist;
                // otherwise it throws and the error is only logged.
                dom.SelectSingleNode("/Torrozo/DataPreset").AppendChild(newNode);
                newNode.SetAttribute("Name", dataSetName);
                newNode.SetAttribute("CreateTime", DateTime.Now.ToString());

                // Each series name is written once, for the first series that has it. The data
                // source is not stored, because OnLoadData applies the items to the source
                // selected at that time.
                List<string> names = new List<string>();
                foreach (MyLineSeries series in CommonViewModel.Instance.RenderableSeries)
                {
                    if (names.Contains(series.SeriesName))
                        continue;
                
                    XmlElement childNode = dom.CreateElement("Item");
                    newNode.AppendChild(childNode);

                    childNode.SetAttribute("DisplayName", series.DisplayName);
                    // Color.ToString gives the #AARRGGBB form that ColorConverter reads back in
                    // OnLoadData.
                    childNode.SetAttribute("LineColor", series.SeriesColor.ToString());
                    childNode.SetAttribute("Factor", series.Factor.ToString());
                    childNode.SetAttribute("Offset", series.Offset.ToString());
                    childNode.SetAttribute("LineWidth", series.LineThickness.ToString());
                    // The series key goes into the element text, which OnLoadData reads back as
                    // InnerText.
                    childNode.InnerText = series.SeriesName;

                    names.Add(series.SeriesName);
                }

                dom.Save(file);


                LoadPresetDataDialog_Loaded(null, null);

                this.Close();
            }
            catch(Exception ee)
            {
                DataAnalysisControl.Core.CONTEXT.WriteLog(ee);
            }
        }
    }
}
