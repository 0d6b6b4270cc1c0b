/*
 * Lets the user zoom and pan the chart and step back through earlier views. The
 * VisibleRangeChanged events of both axes feed a history of X and Y ranges, and a burst of changes
 * is folded into one entry. A left double-click pops the last entry and restores it, with a flag
 * set so the restore is not itself recorded. A right double-click or the show-all button fits all
 * data. Each time the control becomes visible, a view-model command resets the X axis to the data
 * source range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Abt.Controls.SciChart.ChartModifiers;
using System.Windows.Controls.Primitives;
using Torrozo.UI.Charting.ViewModel;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Abt.Controls.SciChart.Visuals.Annotations;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart;
using System.Diagnostics;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// PlotView.xaml 的交互逻辑
    /// </summary>
    public partial class PlotView : UserControl
    {
        #region Members

        #endregion
        PlotViewModel _viewModel;
        /// <summary>
        /// Each entry holds the X min, X max, Y min, Y max of the view before a change and the time
        /// it was last touched. Undo pops from the end.
        /// </summary>
        List<Tuple<IComparable, IComparable, IComparable, IComparable, DateTime>> _rangeHistory = new List<Tuple<IComparable, IComparable, IComparable, IComparable, DateTime>>();

        public PlotView()
        {
            InitializeComponent();
            _viewModel = new PlotViewModel(this);
            this.DataContext = _viewModel;
            this.IsVisibleChanged += PlotView_IsVisibleChanged;

            sciChart.XAxis.VisibleRangeChanged += Axis_VisibleRangeChanged;
            sciChart.YAxis.VisibleRangeChanged += Axis_VisibleRangeChanged;
        }

        void PlotView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only becoming visible triggers the reset; hiding leaves the ranges as they are. The
            // chart is passed as the command parameter.
            if ((bool)e.NewValue)
            {
                _viewModel.ResetXAxisRange2DataSourceRange.Execute(sciChart);
            }

        }
        /// <summary>
        /// True only while Undo_Last_View_Range sets the axes. This keeps its own range changes
        /// from being pushed as new entries that the next undo would then restore.
        /// </summary>
        bool _skipUndo = false;
        void Axis_VisibleRangeChanged(object sender, Abt.Controls.SciChart.VisibleRangeChangedEventArgs e)
        {
            if (_skipUndo == false)
            {
                try
                {
                    // A change within 500 ms of the last entry's time only refreshes that time, so
                    // the entry keeps the view from before the burst. Example: changes at 0, 300
                    // and 700 ms make one entry, since each comes within 500 ms of the refreshed
                    // time. A zoom that moves X and then Y also lands in one entry.
                    if (_rangeHistory.Count > 0 && DateTime.Now - _rangeHistory[_rangeHistory.Count - 1].Item5 < new TimeSpan(0, 0, 0, 0, 500))
                    {
                        var t = _rangeHistory[_rangeHistory.Count - 1];
                        _rangeHistory[_rangeHistory.Count - 1] = new Tuple<IComparable, IComparable, IComparable, IComparable, DateTime>(t.Item1, t.Item2, t.Item3, t.Item4, DateTime.Now);
                        Debug.Write("*");
                    }
                    else
                    {
                        // With more than 100 entries the oldest one is dropped before adding, so
                        // the list holds at most 101.
                        if (_rangeHistory.Count > 100)
                            _rangeHistory.RemoveAt(0);
                        // The changed axis gives its range before the change, the other axis its
                        // range as it stands, so undo goes back to the view before the change.
                        IRange x = sender == sciChart.XAxis ? e.OldVisibleRange : sciChart.XAxis.VisibleRange;
                        IRange y = sender == sciChart.YAxis ? e.OldVisibleRange : sciChart.YAxis.VisibleRange;
                        _rangeHistory.Add(new Tuple<IComparable, IComparable, IComparable, IComparable, DateTime>(x.Min, x.Max,
                                y.Min, y.Max, DateTime.Now));
                        Debug.Write("#");
                    }
                }
                catch (Exception ex)
                {
                    DataAnalysisControl.Core.CONTEXT.WriteLog(ex);
                }
            }
        }
        void Undo_Last_View_Range()
        {
            // Turning auto-ranging off keeps the axes on the restored range instead of fitting the
            // data again.
            sciChart.XAxis.AutoRange = Abt.Controls.SciChart.Visuals.Axes.AutoRange.Never;
            sciChart.YAxis.AutoRange = Abt.Controls.SciChart.Visuals.Axes.AutoRange.Never;
            if (_rangeHistory.Count > 0)
            {
                try
                {
                    _skipUndo = true;
                    {
                        // The current range is cloned so the restored range has the axis's own
                        // range type; only Min and Max come from the last entry.
                        var newRange = (sciChart.XAxis.VisibleRange as ICloneable).Clone() as Abt.Controls.SciChart.IRange;
                        newRange.Min = _rangeHistory[_rangeHistory.Count - 1].Item1;
                        newRange.Max = _rangeHistory[_rangeHistory.Count - 1].Item2;
                        sciChart.XAxis.VisibleRange = newRange;
                    }
                    {
                        var newRange = (sciChart.YAxis.VisibleRange as ICloneable).Clone() as Abt.Controls.SciChart.IRange;
                        newRange.Min = _rangeHistory[_rangeHistory.Count - 1].Item3;
                        newRange.Max = _rangeHistory[_rangeHistory.Count - 1].Item4;
                        sciChart.YAxis.VisibleRange = newRange;
                    }
                    sciChart.YAxis.InvalidateElement();
                    sciChart.XAxis.InvalidateElement();
                    // The entry is popped only after both axes are set. If setting throws, the
                    // entry stays in the list and the error is logged.
                    _rangeHistory.RemoveAt(_rangeHistory.Count - 1);
                }
                catch (Exception ex)
                {
                    DataAnalysisControl.Core.CONTEXT.WriteLog(ex);
                }
                finally
                {
                    _skipUndo = false;
                }
            }
        }

        #region Show All

        private void sciChart_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ZoomExtents changes the ranges through the same events, so it is recorded and a
            // later left double-click can go back to the view before it.
            if (e.ChangedButton == MouseButton.Right)
            {
                sciChart.ZoomExtents();
            }
            else if (e.ChangedButton == MouseButton.Left)
            {
                Undo_Last_View_Range();
            }
        }

        private void showAllButton_Click(object sender, RoutedEventArgs e)
        {
            sciChart.ZoomExtents();

        }

        #endregion
    }
}
