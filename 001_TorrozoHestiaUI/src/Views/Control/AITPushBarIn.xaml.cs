/*
 * Only loads the push bar input view's XAML content, with no extra properties or logic.
 */
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITPushBarIn.xaml 的交互逻辑
    /// </summary>
    public partial class AITPushBarIn : UserControl
    {
        public AITPushBarIn()
        {
            InitializeComponent();
        }
    }
}
