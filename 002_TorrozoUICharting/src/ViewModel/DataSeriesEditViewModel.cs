/*
 * Gives the series edit view the shared CommonViewModel and a Windows Forms color picker for
 * choosing a line color.
 */
using System.Windows.Media;

namespace Torrozo.UI.Charting.ViewModel
{
    /// <summary>
    /// DataSeriesView的Datacon的VM
    /// </summary>
    public class DataSeriesEditViewModel : ChartingBaseViewModel
    {
        #region constructor

        public DataSeriesEditViewModel()
        {
            CommonViewModel = Torrozo.UI.Charting.ViewModel.CommonViewModel.Instance;
        }

        #endregion

        #region properties

        public CommonViewModel CommonViewModel { get; private set; }

        #endregion

        #region Methods

        public Color? ChangeLineColorCommand()
        {
            var colorDialog = new System.Windows.Forms.ColorDialog();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen color's alpha, red, green and blue are copied into a WPF Color.
                // Cancelling the dialog returns null.
                return new Color { A = colorDialog.Color.A, B = colorDialog.Color.B, G = colorDialog.Color.G, R = colorDialog.Color.R };
            }

            return null;
        }

        #endregion
    }


}
