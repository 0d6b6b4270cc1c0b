/*
 * Hosts the ControlOverviewDevice XAML layout. The code-behind adds no properties or logic beyond
 * loading that layout.
 */
using System.Resources;
using System.Windows;
using System.Windows.Controls;

using Torrozo.Core.Util;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// Interaction logic for ControlOverviewDevice.xaml
    /// </summary>
    public partial class ControlOverviewDevice : UserControl
    {
        public ControlOverviewDevice()
        {
            this.InitializeComponent();
        }
    }
}
