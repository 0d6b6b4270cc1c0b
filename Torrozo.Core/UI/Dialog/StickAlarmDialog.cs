using System;
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Core.UI.Dialog
{
    /// <summary>
    /// Tells of the loader robot arm stuck at the pedestal; once the user has cleared it,
    /// Continue hands on to StickRecovedContinueRun and closes.
    /// </summary>
    public class StickAlarmDialog : Window
    {
        private readonly TextBlock _title = new TextBlock { Margin = new Thickness(8), FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap };
        private readonly TextBlock _content = new TextBlock { Margin = new Thickness(8), TextWrapping = TextWrapping.Wrap };

        public StickAlarmDialog()
        {
            Title = "Stick Alarm";
            Width = 480;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var next = new Button { Content = "Continue", Width = 80, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
            next.Click += (s, e) =>
            {
                Close();
                StickRecovedContinueRun();
            };
            var panel = new StackPanel();
            panel.Children.Add(_title);
            panel.Children.Add(_content);
            panel.Children.Add(next);
            Content = panel;
        }

        public string MessageTitle
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        public string MessageContent
        {
            get { return _content.Text; }
            set { _content.Text = value; }
        }

        public Action StickRecovedContinueRun { get; set; }
    }
}
