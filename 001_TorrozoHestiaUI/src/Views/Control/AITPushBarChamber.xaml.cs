/*
 * Only loads the push bar chamber view's XAML content; it adds no properties or logic.
 */
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITPushBarChamber.xaml 的交互逻辑
    /// </summary>
    public partial class AITPushBarChamber : UserControl
    {
        public AITPushBarChamber()
        {
            InitializeComponent();
        }
    }
}
