using System.Windows;
using System.Windows.Controls;

namespace Torrozo.UI.RecipeEditor.View
{
    /// <summary>
    /// Asks for a recipe or folder name: OK, which needs a name, closes it with true.
    /// </summary>
    public partial class RecipeNameInputDlg : Window
    {
        public string InputText
        {
            get { return textBoxInput.Text; }
            set { textBoxInput.Text = value; }
        }

        public RecipeNameInputDlg(string prompt)
        {
            InitializeComponent();
            textBlockPrompt.Text = prompt;
            Loaded += (s, e) =>
            {
                textBoxInput.Focus();
                textBoxInput.SelectAll();
            };
        }

        /// <summary>
        /// With a label shown above the input box under the prompt.
        /// </summary>
        public RecipeNameInputDlg(string prompt, string inputLabel)
            : this(prompt)
        {
            textBlockInputLabel.Text = inputLabel;
            textBlockInputLabel.Visibility = Visibility.Visible;
        }

        private void textBoxInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            buttonOK.IsEnabled = textBoxInput.Text.Trim().Length > 0;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
