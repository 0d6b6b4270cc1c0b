/*
 * Prompts for a name that may hold several parts split by backslashes. OK stays disabled until
 * every part passes the name check. The caller reads InputText after DialogResult comes back true.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Dialog
{
    /// <summary>
    /// DialogInputMagazineName.xaml 的交互逻辑
    /// </summary>
    public partial class DialogInputMagazineName : Window
    {
        public DialogInputMagazineName()
        {
            InitializeComponent();
            // TextChanged has not fired yet at this point. Setting InputText later raises it,
            // which runs the check again.
            buttonOK.IsEnabled = false;
            textBoxInput.Focus();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void textBoxInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            buttonOK.IsEnabled = IsValidFileName(textBoxInput.Text);
        }

        public string InputText
        {
            get { return textBoxInput.Text; }
            set { textBoxInput.Text = value; }
        }

        /// <summary>
        /// Splits on backslashes and drops empty parts, then every part left must match the
        /// pattern. "Lot A\slot1" gives "Lot A" and "slot1", so the result is true; "" or "\\"
        /// leaves no part, so the result is false.
        /// </summary>
        bool IsValidFileName(string strIn)
        {
            string[] strNames = strIn.Split(new char[] { '\\' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (strNames.Length == 0)
                return false;
            // A part is one or more runs of characters other than space, \ / : * ? " < > |, joined
            // by spaces. " A" and "A " fail, "A  B" passes.
            Regex regex = new Regex("^[^ \\\\/:*?\"<>|]+([ ]+[^ \\\\/:*?\"<>|]+)*$");
            foreach (string strUnit in strNames)
            {
                if (!regex.IsMatch(strUnit))
                    return false;
            }
            return true;
        }
    }
}
