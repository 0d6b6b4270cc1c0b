/*
 * Code-behind for a transfer control that only loads its XAML layout and adds no properties or
 * handlers.
 */
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ControlTransfer.xaml 的交互逻辑
    /// </summary>
    public partial class ControlTransfer
    {

        public ControlTransfer()
        {
            InitializeComponent();
        }

    }
}
