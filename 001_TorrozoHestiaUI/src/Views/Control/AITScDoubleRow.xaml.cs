/*
 * Shows one row for a single item: an id, a name, a feedback value and an editable set-point, each
 * in a column whose width is a dependency property. Typed text is filtered down to digits, '.' and
 * '-'. The button hands the id and the set-point, both as strings, to whatever command is bound to
 * Command.
 */
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Text.RegularExpressions;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITScDoubleRow.xaml 的交互逻辑
    /// </summary>
    public partial class AITScDoubleRow : UserControl
    {
        /// <summary>
        /// Button_Click sends this command a string array of [ScId, set-point text]. The set-point
        /// is read from the ScSetPoint property, so only a value that has reached that property is
        /// sent.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
            typeof(ICommand), typeof(AITScDoubleRow), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Default widths are 180 for the name column and 90 for the feedback, set-point and
        /// command columns. Being registered with AffectsRender, any change invalidates the
        /// control's rendering.
        /// </summary>
        public static readonly DependencyProperty NameWidthProperty = DependencyProperty.Register("NameWidth",
            typeof(int), typeof(AITScDoubleRow), new FrameworkPropertyMetadata(180, FrameworkPropertyMetadataOptions.AffectsRender));
        public int NameWidth
        {
            get { return (int)GetValue(NameWidthProperty); }
            set { SetValue(NameWidthProperty, value); }
        }

        public static readonly DependencyProperty FeedbackWidthProperty = DependencyProperty.Register("FeedbackWidth",
            typeof(int), typeof(AITScDoubleRow), new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));
        public int FeedbackWidth
        {
            get { return (int)GetValue(FeedbackWidthProperty); }
            set { SetValue(FeedbackWidthProperty, value); }
        }

        public static readonly DependencyProperty SetPointWidthProperty = DependencyProperty.Register("SetPointWidth",
            typeof(int), typeof(AITScDoubleRow), new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));
        public int SetPointWidth
        {
            get { return (int)GetValue(SetPointWidthProperty); }
            set { SetValue(SetPointWidthProperty, value); }
        }

        public static readonly DependencyProperty CommandWidthProperty = DependencyProperty.Register("CommandWidth",
            typeof(int), typeof(AITScDoubleRow), new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));
        public int CommandWidth
        {
            get { return (int)GetValue(CommandWidthProperty); }
            set { SetValue(CommandWidthProperty, value); }
        }

        /// <summary>
        /// Passed unchanged as the first element of the command argument; it defaults to an empty
        /// string, not null.
        /// </summary>
        public static readonly DependencyProperty ScIdProperty = DependencyProperty.Register("ScId",
            typeof(string), typeof(AITScDoubleRow), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));
        public string ScId
        {
            get { return (string)GetValue(ScIdProperty); }
            set { SetValue(ScIdProperty, value); }
        }

        public static readonly DependencyProperty ScNameProperty = DependencyProperty.Register("ScName",
            typeof(string), typeof(AITScDoubleRow), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));
        public string ScName
        {
            get { return (string)GetValue(ScNameProperty); }
            set { SetValue(ScNameProperty, value); }
        }

        /// <summary>
        /// Both numeric values default to 0.0; only ScSetPoint is sent by the button.
        /// </summary>
        public static readonly DependencyProperty ScFeedbackProperty = DependencyProperty.Register("ScFeedback",
            typeof(double), typeof(AITScDoubleRow), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public double ScFeedback
        {
            get { return (double)GetValue(ScFeedbackProperty); }
            set { SetValue(ScFeedbackProperty, value); }
        }

        public static readonly DependencyProperty ScSetPointProperty = DependencyProperty.Register("ScSetPoint",
            typeof(double), typeof(AITScDoubleRow), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ScSetPoint
        {
            get { return (double)GetValue(ScSetPointProperty); }
            set { SetValue(ScSetPointProperty, value); }
        }


        public AITScDoubleRow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marking the event handled stops rejected text from reaching the text box, so a typed 'e'
        /// never appears while '5', '.' or '-' do.
        /// </summary>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// The pattern matches any run of characters other than 0-9, '.' and '-', and text is
        /// allowed only when there is no such run. For example, '-3.5' passes while '1e3' fails on
        /// 'e'. Only the newly composed text is checked, not what the box already holds, so where
        /// '.' and '-' end up is not checked.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// ToString uses the current culture, so 12.5 is sent as "12.5" or "12,5" depending on the
        /// machine's settings.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Command.Execute(new[] { ScId, ScSetPoint.ToString() });
        }
    }
}
