using System.Windows;
using Torrozo.Core.UI.View.Frame;

namespace Hestia.UI
{
    /// <summary>
    /// The top bar across the top, and one tab for each view of the PM, the TM and the system.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            ((ITopView)TopView).SetTitle(Title);
        }
    }
}
