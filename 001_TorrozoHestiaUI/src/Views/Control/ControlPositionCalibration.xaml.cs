/*
 * A user control for calibrating one named position of a servo motor: it shows the position's
 * name, feedback, set point and current value in columns with settable widths, and turns three
 * button clicks into calls on commands supplied by the host. Every value reaches it through
 * dependency properties, each registered with AffectsRender so that assigning a new value redraws
 * the control. The click handlers read PosId, PosSetPoint, PosFeedback and the bound DeviceData at
 * click time and package them in the shape each command receives. Typed text is filtered to
 * numeric characters before it reaches an input.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Torrozo.Core.Common.DeviceData;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ControlPositionCalibration.xaml 的交互逻辑
    /// </summary>
    public partial class ControlPositionCalibration
    {
        /// <summary>
        /// Receives a Tuple of PosId and the set point as text when the set button is clicked.
        /// </summary>
        public static readonly DependencyProperty SetCommandProperty =
            DependencyProperty.Register("SetCommand", typeof(ICommand),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public ICommand SetCommand
        {
            get { return (ICommand)GetValue(SetCommandProperty); }
            set { SetValue(SetCommandProperty, value); }
        }

        /// <summary>
        /// Receives PosId paired with the motor's pulse feedback as text, so the value sent is the
        /// motor's present reading rather than the set point.
        /// </summary>
        public static readonly DependencyProperty SetCurrentCommandProperty =
            DependencyProperty.Register("SetCurrentCommand", typeof(ICommand),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public ICommand SetCurrentCommand
        {
            get { return (ICommand)GetValue(SetCurrentCommandProperty); }
            set { SetValue(SetCurrentCommandProperty, value); }
        }

        /// <summary>
        /// Receives an object array of device name, the "MoveTo" operation name, the motor's speed
        /// set point and PosFeedback.
        /// </summary>
        public static readonly DependencyProperty MoveTestCommandProperty =
            DependencyProperty.Register("MoveTestCommand", typeof(ICommand),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public ICommand MoveTestCommand
        {
            get { return (ICommand)GetValue(MoveTestCommandProperty); }
            set { SetValue(MoveTestCommandProperty, value); }
        }
        /// <summary>
        /// Width settings for the control's columns; this one defaults to 180 and each of the other
        /// width properties to 90.
        /// </summary>
        public static readonly DependencyProperty NameWidthProperty =
            DependencyProperty.Register("NameWidth", typeof(int),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(180, FrameworkPropertyMetadataOptions.AffectsRender));
        public int NameWidth
        {
            get { return (int)GetValue(NameWidthProperty); }
            set { SetValue(NameWidthProperty, value); }
        }

        public static readonly DependencyProperty FeedbackWidthProperty =
            DependencyProperty.Register("FeedbackWidth", typeof(int),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));
        public int FeedbackWidth
        {
            get { return (int)GetValue(FeedbackWidthProperty); }
            set { SetValue(FeedbackWidthProperty, value); }
        }

        public static readonly DependencyProperty SetPointWidthProperty =
            DependencyProperty.Register("SetPointWidth", typeof(int),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));
        public int SetPointWidth
        {
            get { return (int)GetValue(SetPointWidthProperty); }
            set { SetValue(SetPointWidthProperty, value); }
        }

        public static readonly DependencyProperty SetCurrentCommandWidthProperty =
            DependencyProperty.Register("SetCurrentCommandWidth", typeof(int),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));
        public int SetCurrentCommandWidth
        {
            get { return (int)GetValue(SetCurrentCommandWidthProperty); }
            set { SetValue(SetCurrentCommandWidthProperty, value); }
        }

        public static readonly DependencyProperty SetCommandWidthProperty =
            DependencyProperty.Register("SetCommandWidth", typeof(int),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));
        public int SetCommandWidth
        {
            get { return (int)GetValue(SetCommandWidthProperty); }
            set { SetValue(SetCommandWidthProperty, value); }
        }

        public static readonly DependencyProperty MoveTestCommandWidthProperty =
            DependencyProperty.Register("MoveTestCommandWidth", typeof(int),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));
        public int MoveTestCommandWidth
        {
            get { return (int)GetValue(MoveTestCommandWidthProperty); }
            set { SetValue(MoveTestCommandWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the position to the host's commands; it travels as the first item of both the
        /// Set and SetCurrent tuples.
        /// </summary>
        public static readonly DependencyProperty PosIdProperty =
            DependencyProperty.Register("PosId", typeof(string),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));
        public string PosId
        {
            get { return (string)GetValue(PosIdProperty); }
            set { SetValue(PosIdProperty, value); }
        }

        public static readonly DependencyProperty PosNameProperty =
            DependencyProperty.Register("PosName", typeof(string),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));
        public string PosName
        {
            get { return (string)GetValue(PosNameProperty); }
            set { SetValue(PosNameProperty, value); }
        }

        /// <summary>
        /// This value, not PosSetPoint, is the target sent by ButtonMoveTest_Click.
        /// </summary>
        public static readonly DependencyProperty PosFeedbackProperty =
            DependencyProperty.Register("PosFeedback", typeof(double),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public double PosFeedback
        {
            get { return (double)GetValue(PosFeedbackProperty); }
            set { SetValue(PosFeedbackProperty, value); }
        }

        /// <summary>
        /// Turned into text with ToString, which follows the current thread culture, so 12.5 may be
        /// sent as "12,5" under a culture with a decimal comma.
        /// </summary>
        public static readonly DependencyProperty PosSetPointProperty =
            DependencyProperty.Register("PosSetPoint", typeof(double),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public double PosSetPoint
        {
            get { return (double)GetValue(PosSetPointProperty); }
            set { SetValue(PosSetPointProperty, value); }
        }

        public static readonly DependencyProperty PosCurrentProperty =
            DependencyProperty.Register("PosCurrent", typeof(double),
                typeof(ControlPositionCalibration),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public double PosCurrent
        {
            get { return (double)GetValue(PosCurrentProperty); }
            set { SetValue(PosCurrentProperty, value); }
        }
        /// <summary>
        /// The default AITServoMotorData is created once at registration and shared by every
        /// instance that has no bound value.
        /// </summary>
        public static readonly DependencyProperty DeviceDataProperty =
                   DependencyProperty.Register("DeviceData", typeof(AITServoMotorData),
                       typeof(ControlPositionCalibration),
                       new FrameworkPropertyMetadata(new AITServoMotorData(), FrameworkPropertyMetadataOptions.AffectsRender));
        public AITServoMotorData DeviceData
        {
            get { return (AITServoMotorData)GetValue(DeviceDataProperty); }
            set { SetValue(DeviceDataProperty, value); }
        }

        public ControlPositionCalibration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting Handled stops rejected text from reaching the text box, so a keystroke such as
        /// "a" never appears while "-" or "." does.
        /// </summary>
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// The pattern checks characters, not number form: "-4.5" passes because every character is
        /// a digit, dot or minus, while "4e5" is blocked by the "e".
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            var regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Sends the set point as text, so the receiving command gets a string, not a double.
        /// </summary>
        private void ButtonSet_Click(object sender, RoutedEventArgs e)
        {
            SetCommand.Execute(Tuple.Create(PosId, PosSetPoint.ToString()));

        }

        private void ButtonSetCurrent_Click(object sender, RoutedEventArgs e)
        {
            // PulseFeedback is read from DeviceData at the moment of the click, not cached.
            SetCurrentCommand.Execute(Tuple.Create(PosId, DeviceData.PulseFeedback.ToString()));
        }
        private void ButtonMoveTest_Click(object sender, RoutedEventArgs e)
        {
            // The items sit by position in an untyped array, so reordering them changes what the
            // receiver gets in each slot.
            MoveTestCommand.Execute(new object[] { DeviceData.DeviceName, "MoveTo", DeviceData.ServoSpeedSetPoint, PosFeedback });
        }


       
    }
}
