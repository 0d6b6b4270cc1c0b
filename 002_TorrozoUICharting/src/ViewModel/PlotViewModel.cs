/*
 * View model behind the chart view. It keeps the PlotView and its SciChart surface in static
 * fields, so static helpers and other view models reach the most recently constructed chart. Its
 * commands switch the overview panel, axis auto range, mouse-wheel zoom direction and two vertical
 * time lines. These settings are interlocked: enabling wheel zoom or toggling the panel sets both
 * axes to AutoRange.Never, and enabling auto range hides the panel and turns wheel zoom off.
 * ResetXAxisRange2DataSourceTime fits the X axis to the time span of the data sources that have
 * visible series.
 */
using System;
using System.Windows.Input;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.Annotations;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Torrozo.UI.Charting.Command;
using Torrozo.UI.Charting.View;
using DataAnalysisControl.Core;

namespace Torrozo.UI.Charting.ViewModel
{
    public class PlotViewModel : ChartingBaseViewModel
    {
        /// <summary>
        /// Static, so each new PlotViewModel replaces the chart used by every static member,
        /// including ShowVerticalTimeLines as called from the statistics view model.
        /// </summary>
        private static SciChartSurface _chart;
        private static PlotView _plot;

        public static SciChartSurface SciChart
        {
            get { return _chart; }
        }

        public static PlotView PlotView
        {
            get { return _plot; }
        }

        public CommonViewModel CommonViewModel { get; private set; }

        public ICommand ResetXAxisRange2DataSourceRange { get; set; }
        public ICommand ToggleOverViewPanel { get; set; }
        public ICommand ToggleAutoRangeCommand { get; set; }
        public ICommand ToggleXWheelZoomCommand { get; set; }
        public ICommand ToggleYWheelZoomCommand { get; set; }
        public ICommand ToggleVerticalLineCommand { get; set; }

        /// <summary>
        /// A plain property, so every change is announced by hand together with
        /// IsOverViewPanelVisable, which is derived from it.
        /// </summary>
        public double OverViewPanelHeight { get; set; }

        public bool IsOverViewPanelVisable
        {
            get { return OverViewPanelHeight > 0; }
        }

        public PlotViewModel(PlotView plot)
        {
            _plot = plot;
            _chart = plot.sciChart;
            CommonViewModel = CommonViewModel.Instance;

            ResetXAxisRange2DataSourceRange = new ChartingCommand(o => true, o => ResetXAxisRange2DataSourceTime(o));

            ToggleOverViewPanel = new ChartingCommand(o => true, o =>
            {
                // Switches between hidden (height 0) and a panel of height 50, fixing both axis
                // ranges either way.
                OverViewPanelHeight = OverViewPanelHeight > 0 ? 0 : 50;
                _chart.XAxis.AutoRange = AutoRange.Never;
                _chart.YAxis.AutoRange = AutoRange.Never;
                InvokePropertyChanged("OverViewPanelHeight");
                InvokePropertyChanged("IsOverViewPanelVisable");
            });
            OverViewPanelHeight = 0;

            // The X axis flips between Always and Never and the Y axis copies it. Switching to
            // Always also collapses the overview panel and disables wheel zoom.
            ToggleAutoRangeCommand = new ChartingCommand(o => true, o =>
            {
                if (_chart.XAxis.AutoRange == AutoRange.Always)
                    _chart.XAxis.AutoRange = AutoRange.Never;
                else
                    _chart.XAxis.AutoRange = AutoRange.Always;

                _chart.YAxis.AutoRange = _chart.XAxis.AutoRange;
                if (_chart.XAxis.AutoRange == AutoRange.Always)
                {
                    OverViewPanelHeight = 0;
                    InvokePropertyChanged("OverViewPanelHeight");
                    InvokePropertyChanged("IsOverViewPanelVisable");
                    _plot.mouseWheelZoomModifier.IsEnabled = false;
                }
                InvokePropertyChanged("ToggleAutoRangeCommand");
            });

            // The two wheel commands treat the zoom direction as a pair of X and Y flags, and this
            // one toggles X. Off becomes X, X becomes off, XY becomes Y and Y becomes XY. Turning
            // zoom on from off also sets both axes to AutoRange.Never.
            ToggleXWheelZoomCommand = new ChartingCommand(o => true, o =>
            {
                if (_plot.mouseWheelZoomModifier.IsEnabled == false)
                {
                    _chart.XAxis.AutoRange = AutoRange.Never;
                    _chart.YAxis.AutoRange = AutoRange.Never;
                    _plot.mouseWheelZoomModifier.IsEnabled = true;
                    _plot.mouseWheelZoomModifier.XyDirection = XyDirection.XDirection;
                }
                else
                {
                    if (_plot.mouseWheelZoomModifier.XyDirection == XyDirection.XDirection)
                    {
                        _plot.mouseWheelZoomModifier.IsEnabled = false;
                    }
                    else if (_plot.mouseWheelZoomModifier.XyDirection == XyDirection.XYDirection)
                    {
                        _plot.mouseWheelZoomModifier.XyDirection = XyDirection.YDirection;
                    }
                    else if (_plot.mouseWheelZoomModifier.XyDirection == XyDirection.YDirection)
                    {
                        _plot.mouseWheelZoomModifier.XyDirection = XyDirection.XYDirection;
                    }
                }
            });

            // Mirrors the X command for the Y flag: off becomes Y, Y becomes off, X becomes XY and
            // XY becomes X.
            ToggleYWheelZoomCommand = new ChartingCommand(o => true, o =>
            {
                if (_plot.mouseWheelZoomModifier.IsEnabled == false)
                {
                    _chart.XAxis.AutoRange = AutoRange.Never;
                    _chart.YAxis.AutoRange = AutoRange.Never;
                    _plot.mouseWheelZoomModifier.IsEnabled = true;
                    _plot.mouseWheelZoomModifier.XyDirection = XyDirection.YDirection;
                }
                else
                {
                    if (_plot.mouseWheelZoomModifier.XyDirection == XyDirection.XDirection)
                    {
                        _plot.mouseWheelZoomModifier.XyDirection = XyDirection.XYDirection;
                    }
                    else if (_plot.mouseWheelZoomModifier.XyDirection == XyDirection.XYDirection)
                    {
                        _plot.mouseWheelZoomModifier.XyDirection = XyDirection.XDirection;
                    }
                    else if (_plot.mouseWheelZoomModifier.XyDirection == XyDirection.YDirection)
                    {
                        _plot.mouseWheelZoomModifier.IsEnabled = false;
                    }
                }
            });

            ToggleVerticalLineCommand = new ChartingCommand(o => true, o =>
            {
                // The command parameter must be a boxed bool, such as a toggle button's checked
                // state.
                ShowVerticalTimeLines((bool)o);
            });

        }


        /// <summary>
        /// Shows or hides the two vertical lines used by the statistics tab. Exceptions are logged
        /// and swallowed, including those raised when no PlotViewModel has been constructed yet.
        /// </summary>
        public static void ShowVerticalTimeLines(bool show)
        {
            try
            {
                if (show)
                {
                    // Lines are repositioned only when at least one was hidden; lines already
                    // shown keep their positions. Each goes a quarter of the visible span in from
                    // its edge: a range of 10:00 to 10:40 (2400 s, quarter 600 s) puts them at
                    // 10:10 and 10:30. The cast requires a DateTime X axis, and the quarter is
                    // truncated to whole seconds.
                    if (_plot.vertical_Line1.IsHidden || _plot.vertical_Line2.IsHidden)
                    {
                        //取可视区域时间范围，得到2个中间
                        var visibleMin = (DateTime)SciChart.XAxis.VisibleRange.Min;
                        var visibleMax = (DateTime)SciChart.XAxis.VisibleRange.Max;
                        var timespan = (visibleMax - visibleMin).TotalSeconds;
                        _plot.vertical_Line1.X1 = visibleMin + new TimeSpan(0, 0, (int)(timespan / 4));
                        _plot.vertical_Line2.X1 = visibleMax - new TimeSpan(0, 0, (int)(timespan / 4));
                    }
                    _plot.vertical_Line1.IsHidden = false;
                    _plot.vertical_Line2.IsHidden = false;
                    _plot.sciChart.InvalidateElement();
                }
                else
                {
                    _plot.vertical_Line1.IsHidden = true;
                    _plot.vertical_Line2.IsHidden = true;
                }
            }
            catch (Exception e)
            {
                CONTEXT.WriteLog(e);
            }
        }

        /// <summary>
        /// Only data sources with at least one visible series in RenderableSeries count, and every
        /// element there must be a MyLineSeries for the foreach cast. Each range is shifted by
        /// TimeMove and padded by one hour on each side. A source from 10:00 to 11:00 moved by +5
        /// minutes counts as 10:05 to 11:05, giving an axis of 09:05 to 12:05.
        /// </summary>
        private void ResetXAxisRange2DataSourceTime(object param)
        {
            var min = DateTime.MaxValue;
            var max = DateTime.MinValue;

            for (int i = 0; i < CommonViewModel.DataSourceList.Count; i++)
            {
                //不显示的数据源不参与计算   
                bool bExist = false;
                foreach (MyLineSeries rs in CommonViewModel.RenderableSeries)
                {
                    if (rs.IsVisible && rs.DataSource == CommonViewModel.DataSourceList[i])
                    {
                        bExist = true;
                        break;
                    }
                }
                if (!bExist)
                    continue;

                var sourceStart = CommonViewModel.DataSourceList[i].BeginTime;
                var sourceEnd = CommonViewModel.DataSourceList[i].EndTime;
                var timeoffset = CommonViewModel.DataSourceList[i].TimeMove;
                if (sourceStart + timeoffset < min)
                    min = sourceStart + timeoffset;
                if (sourceEnd + timeoffset > max)
                    max = sourceEnd + timeoffset;
            }

            // min still at MaxValue means no source qualified. The axis then shows one hour either
            // side of the current time, and the Y axis is left as it was.
            if (min == DateTime.MaxValue || min == DateTime.MinValue ||
                max == DateTime.MinValue || max == DateTime.MaxValue || (min > max))
            {
                _chart.XAxis.VisibleRange = new DateRange(DateTime.Now - new TimeSpan(1, 0, 0),
                                                             DateTime.Now + new TimeSpan(1, 0, 0));
                _chart.XAxis.AutoRange = AutoRange.Never;
            }
            else
            {
                _chart.XAxis.VisibleRange = new DateRange(min - new TimeSpan(1, 0, 0), max + new TimeSpan(1, 0, 0));
                _chart.XAxis.AutoRange = AutoRange.Never;
                // Y is set to 0–1000 first, and AutoRange.Once then asks the chart to fit Y to the
                // data once.
                _chart.YAxis.VisibleRange = new DoubleRange(0, 1000);
                _chart.YAxis.AutoRange = AutoRange.Once;
            }
        }
    }
}
