/*
 * Hosts a runtime statistics chart whose view model is created on Loaded rather than in the
 * constructor. It is built with the chart control and set as grid1's DataContext, and each Loaded
 * event creates a new one.
 */
using System.Windows;
using System.Windows.Controls;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Abt.Controls.SciChart;
using DataAnalysisControl.Charting.ViewModel;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// RunTimeStatisticView.xaml 的交互逻辑
    /// </summary>
    public partial class RunTimeStatisticView : UserControl
    {
        public RunTimeStatisticView()
        {
            InitializeComponent();
            this.Loaded+=RunTimeStatisticView_Loaded;
        }

        void RunTimeStatisticView_Loaded(object sender, RoutedEventArgs e)
        {
           this.grid1.DataContext=new RunTimeStatisticViewModel(sciChart);
        }
    }
}
