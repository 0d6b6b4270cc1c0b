using System;
using System.Windows;

namespace Torrozo.Core.UI.Dialog
{
    /// <summary>
    /// Message boxes of the three levels: the message, then its explanation below.
    /// </summary>
    public static class MessageBoxEx
    {
        public static void ShowError(string message, string explanation)
        {
            Show(message, explanation, "Error", MessageBoxImage.Error);
        }

        public static void ShowWarning(string message, string explanation)
        {
            Show(message, explanation, "Warning", MessageBoxImage.Warning);
        }

        public static void ShowInfo(string message, string explanation)
        {
            Show(message, explanation, "Information", MessageBoxImage.Information);
        }

        /// <summary>
        /// Only an OK button is shown, and the result of MessageBox.Show is ignored.
        /// </summary>
        private static void Show(string message, string explanation, string caption, MessageBoxImage image)
        {
            // A null explanation concatenates as empty, leaving the message followed by a bare
            // line break.
            MessageBox.Show(message + Environment.NewLine + explanation, caption, MessageBoxButton.OK, image);
        }
    }
}
