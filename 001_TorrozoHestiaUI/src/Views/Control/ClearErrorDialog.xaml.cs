/*
 * Lets the user review and edit four per-line presence flags in a dialog. The array given to the
 * constructor seeds the check boxes and sensor colours when the window loads. After the dialog
 * closes, the caller reads IsLineSubstrateExist; DialogResult is true after Remove All or Continue
 * and false after Cancel.
 */
using System.Windows;
using System.Windows.Media;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ClearErrorDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ClearErrorDialog : Window
    {
        /// <summary>
        /// Builds a new array from the check boxes on every read. An unset (null) IsChecked counts
        /// as false, so the result always has four elements.
        /// </summary>
        public bool[] IsLineSubstrateExist
        {
            get
            {
                return new[]
                {
                    CheckLine1.IsChecked!=null && CheckLine1.IsChecked.Value,
                    CheckLine2.IsChecked!=null && CheckLine2.IsChecked.Value,
                    CheckLine3.IsChecked!=null && CheckLine3.IsChecked.Value,
                    CheckLine4.IsChecked!=null && CheckLine4.IsChecked.Value
                };
            }
        }

        /// <summary>
        /// The constructor replaces this with the caller's array, keeping it by reference. OnLoaded
        /// reads indexes 0 to 3, so a shorter array throws when the window loads.
        /// </summary>
        private readonly bool[] _isLineSubstrateExist = new bool[4];

        public ClearErrorDialog(bool[] isLineSubstrateExist)
        {
            InitializeComponent();

            _isLineSubstrateExist = isLineSubstrateExist;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            CheckLine1.IsChecked = _isLineSubstrateExist[0];
            CheckLine2.IsChecked = _isLineSubstrateExist[1];
            CheckLine3.IsChecked = _isLineSubstrateExist[2];
            CheckLine4.IsChecked = _isLineSubstrateExist[3];

            SensorLine1.Fill = _isLineSubstrateExist[0] ? Brushes.LightGreen : Brushes.LightGray;
            SensorLine2.Fill = _isLineSubstrateExist[1] ? Brushes.LightGreen : Brushes.LightGray;
            SensorLine3.Fill = _isLineSubstrateExist[2] ? Brushes.LightGreen : Brushes.LightGray;
            SensorLine4.Fill = _isLineSubstrateExist[3] ? Brushes.LightGreen : Brushes.LightGray;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Clears all four flags before closing with true, so the caller then reads four false
        /// values.
        /// </summary>
        private void btnRemoveAll_Click(object sender, RoutedEventArgs e)
        {
            CheckLine1.IsChecked = false;
            CheckLine2.IsChecked = false;
            CheckLine3.IsChecked = false;
            CheckLine4.IsChecked = false;

            SensorLine1.Fill = Brushes.LightGray;
            SensorLine2.Fill = Brushes.LightGray;
            SensorLine3.Fill = Brushes.LightGray;
            SensorLine4.Fill = Brushes.LightGray;

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Closes with true but keeps whatever the user has checked.
        /// </summary>
        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
