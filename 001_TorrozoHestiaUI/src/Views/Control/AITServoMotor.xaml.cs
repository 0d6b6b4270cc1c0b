/*
 * Shows the live state of one servo axis from an AITServoMotorData object and turns button clicks
 * into commands. OnRender repaints the indicators, the status block and the button enabled states
 * from DeviceData. Each click handler sends Command an object array: DeviceData.DeviceName first,
 * then an action keyword, plus a parsed position for MoveTo. A null Command makes a click do
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torrozo.Core.Common.DeviceData;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITServoMotor.xaml 的交互逻辑
    /// </summary>
    public partial class AITServoMotor : UserControl
    {
        /// <summary>
        /// The command that carries out the servo actions; it receives [device name, action] or
        /// [device name, "MoveTo", position].
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
            typeof(ICommand), typeof(AITServoMotor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The default AITServoMotorData instance is created once in the metadata, so every control
        /// without its own DeviceData shares that same object. AffectsRender triggers OnRender when
        /// a new value is assigned. Changes inside an object that is already assigned are not seen
        /// by the property system.
        /// </summary>
        public static readonly DependencyProperty DeviceDataProperty = DependencyProperty.Register("DeviceData",
          typeof(AITServoMotorData), typeof(AITServoMotor), new FrameworkPropertyMetadata(new AITServoMotorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public AITServoMotorData DeviceData
        {
            get { return (AITServoMotorData)GetValue(DeviceDataProperty); }
            set { SetValue(DeviceDataProperty, value); }
        }

        public AITServoMotor()
        {
            InitializeComponent();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Without data nothing is repainted, and the controls keep their previous look.
            if (DeviceData == null) return;

            EllipseAlarm.Fill = DeviceData.IsAlarm ? Brushes.OrangeRed : Brushes.LightGray;
            EllipseServoOn.Fill = DeviceData.IsServoOn ? Brushes.GreenYellow : Brushes.LightGray;
            EllipsePulseOn.Fill = DeviceData.IsPulseOn ? Brushes.GreenYellow : Brushes.LightGray;
            // The homed lamp uses the inverse flag: it is green when IsWithoutOrigin is false.
            EllipseHomed.Fill = !DeviceData.IsWithoutOrigin ? Brushes.GreenYellow : Brushes.LightGray;
            EllipseBrakeRelay.Fill = DeviceData.IsBrakeRelayOn ? Brushes.GreenYellow : Brushes.LightGray;

            // State is cast to ServoState. Initializing, Busy and Transitional show yellow;
            // Operational and Homed show green-yellow; SwitchOn and Warning show red. Any other
            // value, including one outside the enum, leaves the block transparent.
            switch ((ServoState)DeviceData.State)
            {
                case ServoState.Initializing:
                case ServoState.Busy:
                case ServoState.Transitional:
                    BlockStatus.Background = Brushes.Yellow;
                    break;
                case ServoState.Operational:
                case ServoState.Homed:
                    BlockStatus.Background = Brushes.GreenYellow;
                    break;
                case ServoState.SwitchOn:
                case ServoState.Warning:
                    BlockStatus.Background = Brushes.Red;
                    break;
                default:
                    BlockStatus.Background = Brushes.Transparent;
                    break;
            }
            BlockStatus.Text = DeviceData.StringStatus;

            // At most one brake button is enabled. When brake control is allowed and the relay is
            // on, only Off is clickable; when the relay is off, only On is.
            ButtonBrakeRelayOn.IsEnabled = DeviceData.IsEnableBrakeRelay && !DeviceData.IsBrakeRelayOn;
            ButtonBrakeRelayOff.IsEnabled = DeviceData.IsEnableBrakeRelay && DeviceData.IsBrakeRelayOn;
            ButtonMoveUp.IsEnabled = ButtonMoveDown.IsEnabled = DeviceData.IsEnableUpDown;
            ButtonMoveLeft.IsEnabled = ButtonMoveRight.IsEnabled = DeviceData.IsEnableLeftRight;

            // The IsMove flags that colour these buttons are the same flags the click handlers
            // read to choose between a start keyword and a stop keyword.
            ButtonMoveUp.Background = DeviceData.IsMoveUp ? _enableColor : Brushes.CadetBlue;
            ButtonMoveDown.Background = DeviceData.IsMoveDown ? _enableColor : Brushes.CadetBlue;
            ButtonMoveLeft.Background = DeviceData.IsMoveLeft ? _enableColor : Brushes.CadetBlue;
            ButtonMoveRight.Background = DeviceData.IsMoveRight ? _enableColor : Brushes.CadetBlue;

            TextBoxMoveTo.IsEnabled = ButtonMoveTo.IsEnabled = DeviceData.IsForSlot;
        }

        /// <summary>
        /// Solid green background that marks a direction button whose movement is active.
        /// </summary>
        private Brush _enableColor = new SolidColorBrush(Color.FromRgb(0x00, 0xC9, 0x00));
        private void ButtonHome_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;

            Command.Execute(new object[] { DeviceData.DeviceName, "Home" });
        }

        private void ButtonServoOn_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;

            Command.Execute(new object[] { DeviceData.DeviceName, "SetServoOn" });
        }

        private void ButtonServoOff_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;

            Command.Execute(new object[] { DeviceData.DeviceName, "SetServoOff" });
        }

        private void ButtonBrakeRelayOn_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;

            Command.Execute(new object[] { DeviceData.DeviceName, "SetBrakeRelayOn" });
        }

        private void ButtonBrakeRelayOff_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;

            Command.Execute(new object[] { DeviceData.DeviceName, "SetBrakeRelayOff" });
        }

        private void ButtonReset_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;

            Command.Execute(new object[] { DeviceData.DeviceName, "Reset" });
        }

        private void ButtonStop_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;

            Command.Execute(new object[] { DeviceData.DeviceName, "Stop" });
        }

        /// <summary>
        /// TryParse follows the current culture. Text that does not parse shows a message box and
        /// sends nothing; valid text such as "25.5" sends the double 25.5 as the third element.
        /// </summary>
        private void ButtonMoveTo_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;

            double position;
            if (!double.TryParse(TextBoxMoveTo.Text, out position))
            {
                MessageBox.Show("Input position not valid.");
                return;
            }

            Command.Execute(new object[] { DeviceData.DeviceName, "MoveTo", position });
        }

        /// <summary>
        /// Works as a toggle: if DeviceData reports the axis moving left it sends "MoveLeftStop",
        /// otherwise "MoveLeft". The right, up and down handlers follow the same pattern.
        /// </summary>
        private void ButtonMoveLeft_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;
            Command.Execute(new object[] { DeviceData.DeviceName, DeviceData.IsMoveLeft ? "MoveLeftStop" : "MoveLeft" });
        }

        private void ButtonMoveRight_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;
            Command.Execute(new object[] { DeviceData.DeviceName, DeviceData.IsMoveRight ? "MoveRightStop" : "MoveRight" });
        }

        private void ButtonMoveUp_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;
            Command.Execute(new object[] { DeviceData.DeviceName, DeviceData.IsMoveUp ? "MoveUpStop" : "MoveUp" });
        }

        private void ButtonMoveDown_OnClick(object sender, RoutedEventArgs e)
        {
            if (Command == null) return;
            Command.Execute(new object[] { DeviceData.DeviceName, DeviceData.IsMoveDown ? "MoveDownStop" : "MoveDown" });
        }
    }

}
