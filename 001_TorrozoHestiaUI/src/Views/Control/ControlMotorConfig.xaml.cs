/*
 * Shows one set-point item (name, feedback, set-point) and sends the entered set-point through a
 * bound command, optionally range-checked first. The four width properties and the Sc*, ValueMin,
 * ValueMax and ValueCheck properties are dependency properties meant for binding, each registered
 * with AffectsRender. OnPreviewTextInput rejects typed text containing anything other than digits,
 * '.' and '-'. Button_Click compares ScSetPoint with ValueMin and ValueMax only when ValueCheck is
 * true. It then either shows a message box with the offending value or calls Command.Execute with
 * an object[] of ScId and the set-point as a string.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Torrozo.Hestia.UI.Properties;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ControlMotorConfig.xaml 的交互逻辑
    /// </summary>
    public partial class ControlMotorConfig : UserControl
    {
        public ControlMotorConfig()
        {
            InitializeComponent();
        }

        #region Dependency Property
        /// <summary>
        /// Receives an object[] of {ScId, set-point string} when a click passes the range check;
        /// defaults to null.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ControlMotorConfig),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// NameWidth, FeedbackWidth, SetPointWidth and CommandWidth are plain int values with
        /// defaults 180, 90, 90 and 90; this class only stores them, and AffectsRender makes a
        /// change trigger a re-render.
        /// </summary>
        public static readonly DependencyProperty NameWidthProperty =
           DependencyProperty.Register("NameWidth", typeof(int), typeof(ControlMotorConfig),
               new FrameworkPropertyMetadata(180, FrameworkPropertyMetadataOptions.AffectsRender));

        public int NameWidth
        {
            get { return (int)GetValue(NameWidthProperty); }
            set { SetValue(NameWidthProperty, value); }
        }

        public static readonly DependencyProperty FeedbackWidthProperty =
          DependencyProperty.Register("FeedbackWidth", typeof(int), typeof(ControlMotorConfig),
              new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        public int FeedbackWidth
        {
            get { return (int)GetValue(FeedbackWidthProperty); }
            set { SetValue(FeedbackWidthProperty, value); }
        }

        public static readonly DependencyProperty SetPointWidthProperty =
         DependencyProperty.Register("SetPointWidth", typeof(int), typeof(ControlMotorConfig),
             new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        public int SetPointWidth
        {
            get { return (int)GetValue(SetPointWidthProperty); }
            set { SetValue(SetPointWidthProperty, value); }
        }

        public static readonly DependencyProperty CommandWidthProperty =
       DependencyProperty.Register("CommandWidth", typeof(int), typeof(ControlMotorConfig),
           new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        public int CommandWidth
        {
            get { return (int)GetValue(CommandWidthProperty); }
            set { SetValue(CommandWidthProperty, value); }
        }

        /// <summary>
        /// Sent as the first element of the command arguments; defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty ScIdProperty =
          DependencyProperty.Register("ScId", typeof(string), typeof(ControlMotorConfig),
              new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public string ScId
        {
            get { return (string)GetValue(ScIdProperty); }
            set { SetValue(ScIdProperty, value); }
        }

        public static readonly DependencyProperty ScNameProperty =
          DependencyProperty.Register("ScName", typeof(string), typeof(ControlMotorConfig),
              new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public string ScName
        {
            get { return (string)GetValue(ScNameProperty); }
            set { SetValue(ScNameProperty, value); }
        }

        public static readonly DependencyProperty ScFeedbackProperty =
         DependencyProperty.Register("ScFeedback", typeof(double), typeof(ControlMotorConfig),
             new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ScFeedback
        {
            get { return (double)GetValue(ScFeedbackProperty); }
            set { SetValue(ScFeedbackProperty, value); }
        }

        /// <summary>
        /// The value compared against ValueMin and ValueMax, and converted with ToString() for the
        /// command.
        /// </summary>
        public static readonly DependencyProperty ScSetPointProperty =
        DependencyProperty.Register("ScSetPoint", typeof(double), typeof(ControlMotorConfig),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ScSetPoint
        {
            get { return (double)GetValue(ScSetPointProperty); }
            set { SetValue(ScSetPointProperty, value); }
        }

        /// <summary>
        /// ValueMin and ValueMax both default to 0.0, so with ValueCheck true and no bounds set,
        /// any set-point other than 0 is rejected.
        /// </summary>
        public static readonly DependencyProperty ValueMinProperty =
      DependencyProperty.Register("ValueMin", typeof(double), typeof(ControlMotorConfig),
          new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ValueMin
        {
            get { return (double)GetValue(ValueMinProperty); }
            set { SetValue(ValueMinProperty, value); }
        }

        public static readonly DependencyProperty ValueMaxProperty =
        DependencyProperty.Register("ValueMax", typeof(double), typeof(ControlMotorConfig),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ValueMax
        {
            get { return (double)GetValue(ValueMaxProperty); }
            set { SetValue(ValueMaxProperty, value); }
        }

        /// <summary>
        /// Defaults to false, in which case every set-point is forwarded without a range check.
        /// </summary>
        public static readonly DependencyProperty ValueCheckProperty =
        DependencyProperty.Register("ValueCheck", typeof(bool), typeof(ControlMotorConfig),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool ValueCheck
        {
            get { return (bool)GetValue(ValueCheckProperty); }
            set { SetValue(ValueCheckProperty, value); }
        }

        #endregion

        #region 数据显示限制
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true cancels the input, so only text that passes IsTextAllowed is
            // inserted.
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            // Matches any run of characters other than digits, '.' and '-'; it checks characters,
            // not number format, so "1.2.-3" passes while "3e2" is rejected, and empty text counts
            // as allowed.
            Regex regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Bounds are inclusive: with ValueMin 0 and ValueMax 100, a set-point of 100 is sent,
            // while 120 is shown in the message and nothing is sent. Otherwise the command gets
            // ScId and ScSetPoint.ToString(), which uses the current culture.
            if (ValueCheck && (ScSetPoint > ValueMax || ScSetPoint < ValueMin))
            {
                // string.Format fills the resource's placeholders with the set-point, minimum and
                // maximum, in that order.
                MessageBox.Show(string.Format(Torrozo.Hestia.UI.Properties.Resources.ControlMotorConfig_Button_Click_InputValueNotValidShouldBeIn12, ScSetPoint, ValueMin, ValueMax));
            }
            else
                Command.Execute(new object[] { ScId, ScSetPoint.ToString() });
        }
    }
}
