using System;
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Core.UI.Control
{
    /// <summary>
    /// The tool's signal tower in the top bar; its buzzer button hands the buzzing-warning
    /// configuration to BuzzingWarningConfigCallback.
    /// </summary>
    public class SignalTower : UserControl
    {
        public SignalTower()
        {
            var buzzer = new Button { Content = "Buzzer", Margin = new Thickness(2) };
            buzzer.Click += (s, e) =>
            {
                if (BuzzingWarningConfigCallback != null)
                    BuzzingWarningConfigCallback();
            };
            Content = buzzer;
        }

        public Action BuzzingWarningConfigCallback { get; set; }
    }
}
