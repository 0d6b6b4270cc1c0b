/*
 * Code-behind that only loads the control's XAML-defined content; it holds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ControlOverviewChamber.xaml 的交互逻辑
    /// </summary>
    public partial class ControlOverviewChamber : UserControl
    {
        public ControlOverviewChamber()
        {
            InitializeComponent();
        }
    }
}
