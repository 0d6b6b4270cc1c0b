/*
 * A chart line series that plots one named signal from an IDataSource and works with the shared
 * CommonViewModel. The constructor gives it a GUID id, the source's points for that name, default
 * axes, an empty DateTime/float data series, a legend title and a color not yet used by another
 * series. Factor and Offset changes are sent to CommonViewModel by UniqueId. Both display names
 * pass through ConvertWaferDisplayName, which can replace a trailing index with an entry from
 * WaferDisplayIndex. Every property change is raised through INotifyPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using System.Windows.Media;
using Torrozo.UI.Charting.Model;
using Abt.Controls.SciChart.Visuals.Annotations;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;
using System.Windows;
using Abt.Controls.SciChart.Model.DataSeries;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Torrozo.UI.Charting.ViewModel;


namespace Torrozo.UI.Charting.View
{
    public class MyLineSeries : FastLineRenderableSeries,INotifyPropertyChanged
    {
        #region 虚拟填充本地字段

        private string _displayName;
        private string _seriesDisplayName;

        /// <summary>
        /// These 14 colors are tried in order before GetRandomColor falls back to random colors.
        /// </summary>
        private static List<Color> _presetColors;
        static MyLineSeries()
        {
            _presetColors = new List<Color>();
            {
               _presetColors.Add(Colors.Indigo);
               _presetColors.Add(Colors.Blue);
               _presetColors.Add(Colors.DarkOrange);
               _presetColors.Add(Colors.Olive);
               _presetColors.Add(Colors.SaddleBrown);
               _presetColors.Add(Colors.DeepPink);
               _presetColors.Add(Colors.DarkGreen);
               _presetColors.Add(Colors.DarkSlateGray);
               _presetColors.Add(Colors.DarkCyan);
               _presetColors.Add(Colors.SteelBlue);
               _presetColors.Add(Colors.Maroon);
               _presetColors.Add(Colors.DarkOrchid);
               _presetColors.Add(Colors.Crimson);
               _presetColors.Add(Colors.Gray);
            }
        }

        #endregion

        public MyLineSeries(string seriesName, IDataSource dataSource)
        {
            // CommonViewModel uses this id to find which series a factor or offset change belongs
            // to.
            UniqueId = Guid.NewGuid().ToString();

            if (dataSource != null)
            {
                this.Points = dataSource.Datas[seriesName];
                this.DataSource = dataSource;

                // Without a data source, LastUpdateTime and Points are left at their defaults.
                LastUpdateTime = dataSource.BeginTime;
            }

            this.XAxisId = "DefaultAxisId";
            this.YAxisId = "DefaultAxisId";
            this.DataSeries = new XyDataSeries<DateTime, float>();

            this.SeriesName = seriesName;

            //初始demo
            if (seriesName.Equals("firstLoad"))
                return;
          

            // For name "A.B.Temp" and source title "S1", the title is "S1#B_Temp". A name without
            // a dot, such as "Temp", gives "S1#Temp", and a null source gives "#Temp".
            string displayName = seriesName;
            string[] temp = displayName.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (temp.Length >= 2)
                displayName = string.Format("{0}_{1}", temp[temp.Length - 2], temp[temp.Length - 1]);
            string dataSetName = dataSource == null ? "" : dataSource.Title;
            displayName = dataSetName + "#" + displayName;
           
            // Field initializers have already set _factor to 1 and _offset to 0, so the legend
            // here reads "S1#B_Temp   x1".
            DisplayName = displayName;
            SeriesDisplayName = seriesName;
            this.SeriesColor = GetRandomColor();
            NextQueryTime = DateTime.MinValue;
        }

        private double _factor = 1;
        private double _offset = 0;

        private Random _colorRamdom = new Random();

        /// <summary>
        /// 根据原始值，自动转换Title应该显示的值，如名字上有Index
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private string ConvertWaferDisplayName(string source)
        {
            string result = source;

            if (source.ToLower().Contains("smart") && source.ToLower().Contains("reflect") ||
                source.ToLower().Contains("curvaturea") || source.ToLower().Contains("curvatureb") || source.ToLower().Contains("curvaturec") || source.ToLower().Contains("curvatured") ||
                source.ToLower().Contains("reflecta") || source.ToLower().Contains("reflectb") || source.ToLower().Contains("reflectc") || source.ToLower().Contains("reflectd") ||
                source.ToLower().Contains("tempa") || source.ToLower().Contains("tempb") || source.ToLower().Contains("tempc") || source.ToLower().Contains("tempd"))
            {
                if (!string.IsNullOrEmpty(CommonViewModel.Instance.WaferDisplayIndex))
                {
                    string[] parts = source.Split(new char[] { '_' });
                    if (parts.Length >= 2)
                    {
                        int index;
                        bool ret = int.TryParse(parts[parts.Length - 1], out index);
                        index--;
                        if (ret)
                        {
                            List<string> values = CommonViewModel.Instance.WaferDisplayIndex.Split(new char[] { ',' }).ToList();

                            for (int i = 0; i < values.Count; i++)
                            {
                                if (i == index)
                                {
                                    // The earlier parts are joined back with underscores, so only
                                    // the last part is replaced.
                                    result = parts[0] + "_";
                                    for (int j = 1; j < parts.Length - 1; j++)
                                    {
                                        result += (parts[j] + "_");
                                    }
                                    // Single digits are padded, so "9" becomes "09"; longer values
                                    // stay as they are.
                                    result += (values[i].PadLeft(2, '0'));
                                    break;
                                }
                            }
                        }
                    }
                }
            }


            return result;
        }

        #region 自定义属性
        public DateTime NextQueryTime { get; set; }

        public IDataSource DataSource { get; private set; }

        //点修改时的变量
        public double Factor
        {
            get { return _factor; }
            // An equal value does nothing. Otherwise CommonViewModel receives the new factor
            // together with the current offset.
            set
            {
                if (_factor != value)
                {
                    _factor = value;

                    CommonViewModel.Instance.ChangeDataDisplayFactor(UniqueId, value, _offset);

                    InvokePropertyChanged("Factor");
                }
            }
        }
        public double Offset
        {
            get { return _offset; }
            // This mirrors Factor: it sends the current factor with the new offset.
            set
            {
                if (_offset != value)
                {
                    _offset = value;

                    CommonViewModel.Instance.ChangeDataDisplayFactor(UniqueId, _factor, value);

                    InvokePropertyChanged("Offset");
                }
            }
        }

        public string SeriesName { get; private set; }

        public string DataSourceName
        {
            get
            {
                // Without a source, the name is empty rather than null.
                return DataSource == null ? string.Empty : DataSource.Title;
            }
        }

        public DateTime LastUpdateTime { get; set; }

        // Title
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                // The conversion runs before the legend text is built, so the legend shows the
                // converted name.
                _displayName = ConvertWaferDisplayName(value);

                if (DataSeries != null)
                {
                    // Factor 2 with offset 0 gives "name   x2"; offset 0.5 gives "name   x2+0.5".
                    if (_offset == 0)
                        DataSeries.SeriesName = string.Format("{0}   x{1}", _displayName, _factor);
                    else
                        DataSeries.SeriesName = string.Format("{0}   x{1}+{2}", _displayName, _factor,_offset);
                }
                

                InvokePropertyChanged("DisplayName");
            }
        }

        public string SeriesDisplayName
        {
            get
            {
                return _seriesDisplayName;
            }
            set
            {
                _seriesDisplayName = ConvertWaferDisplayName(value);
                
                InvokePropertyChanged("SeriesDisplayName");
            }
        }

        public double LineThickness
        {
            get
            {
                return this.StrokeThickness;
            }
            set
            {
                // Convert.ToInt32 rounds to the nearest integer and then the result is clamped to
                // 1..100: 0.4 gives 1, 2.6 gives 3 and 250 gives 100.
                int thickness = Convert.ToInt32(value);
                if (thickness < 1)
                    thickness = 1;
                if (thickness > 100)
                    thickness = 100;

                this.StrokeThickness = thickness;
                InvokePropertyChanged("LineThickness");
            }
        }

        public string UniqueId { get; private set; }

        public DataItem Points
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Returns the first preset color that no series in RenderableSeries uses. When all 14 are
        /// taken, it draws random channels of 0–254 each, reseeded from a new GUID hash, until
        /// their sum reaches at least 255, which rules out colors close to black.
        /// </summary>
        private Color GetRandomColor()
        {
            foreach (Color color in _presetColors)
            {
                bool match = false;
                foreach (IRenderableSeries series in CommonViewModel.Instance.RenderableSeries)
                {
                    if (series.SeriesColor == color)
                    {
                        match = true;
                        break;
                    }
                }

                if (!match)
                    return color;
            }

            byte red;
            byte green;
            byte blue;

            do
            {
                _colorRamdom = new Random(Guid.NewGuid().GetHashCode());
                red = (byte)_colorRamdom.Next(255);

                _colorRamdom = new Random(Guid.NewGuid().GetHashCode());
                green = (byte)_colorRamdom.Next(255);

                _colorRamdom = new Random(Guid.NewGuid().GetHashCode());
                blue = (byte)_colorRamdom.Next(255);
            } while (red + green + blue < 255);

            return Color.FromArgb(255, red, green, blue);
        }


        #region INotifyPropertyChanged 成员
        public event PropertyChangedEventHandler PropertyChanged;

        public void InvokePropertyChanged(string propertyName)
        {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            // The handler is copied to a local first, so the null check and the call use the same
            // delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Reflection raises a change for every public property, inherited ones included, so
        /// bindings re-read everything.
        /// </summary>
        public void InvokePropertyChanged()
        {
            var type = this.GetType();

            var properties = type.GetProperties();

            foreach (var property in properties)
            {
                InvokePropertyChanged(property.Name);
            }
        }

        #endregion
    }
}
