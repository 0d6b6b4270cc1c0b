/*
 * Code-behind for a database connection settings window: it builds its XAML layout, then uses a
 * new DbConnConfigViewModel, given this window, as its data context.
 */
using Torrozo.UI.Charting.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.UI.Charting.View
{
    /// <summary>
    /// DbConnConfig.xaml 的交互逻辑
    /// </summary>
    public partial class DbConnConfig : Window
    {
        public DbConnConfig()
        {
            InitializeComponent();
            DataContext = new DbConnConfigViewModel(this);
        }
    }
}
