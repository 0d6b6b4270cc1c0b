/*
 * Code-behind for a plot configuration table control; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// PlotConfigTableControl.xaml 的交互逻辑
    /// </summary>
    public partial class PlotConfigTableControl : UserControl
    {
        public PlotConfigTableControl()
        {
            InitializeComponent();
        }
    }
}
