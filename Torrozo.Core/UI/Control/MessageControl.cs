using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Torrozo.Core.UI.Control
{
    /// <summary>
    /// A small box with one line of message text, the content of a balloon.
    /// </summary>
    public class MessageControl : UserControl
    {
        private readonly TextBlock _text = new TextBlock { Margin = new Thickness(8), TextWrapping = TextWrapping.Wrap };

        public MessageControl()
        {
            MaxWidth = 360;
            Content = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Child = _text,
            };
        }

        /// <summary>
        /// Info is the only kind there is; the text replaces the one shown.
        /// </summary>
        public void SetMessage(MessageType type, string message)
        {
            _text.Text = message;
        }
    }
}
