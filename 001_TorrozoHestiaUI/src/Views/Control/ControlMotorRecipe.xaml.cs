/*
 * Jogs one servo motor whose state is supplied as a bound AITServoMotorData. Each render colours
 * the background by servo state and enables the control only while IsServoOn is true. The four jog
 * handlers add or subtract 0.1 or 1 from the current PositionFeedback. They pass that target,
 * together with ServoSpeedSetPoint, to Command as {device name, "MoveTo", speed, position}.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using Torrozo.Core.Common.DeviceData;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ControlMotorRecipe.xaml 的交互逻辑
    /// </summary>
    public partial class ControlMotorRecipe : UserControl
    {
        public ControlMotorRecipe()
        {
            InitializeComponent();
        }

        #region Dependency Property
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ControlMotorRecipe),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The default value in metadata is one AITServoMotorData instance, shared by every
        /// instance of this control that has no DeviceData set.
        /// </summary>
        public static readonly DependencyProperty DeviceDataProperty =
          DependencyProperty.Register("DeviceData", typeof(AITServoMotorData), typeof(ControlMotorRecipe),
              new FrameworkPropertyMetadata(new AITServoMotorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public AITServoMotorData DeviceData
        {
            get { return (AITServoMotorData)GetValue(DeviceDataProperty); }
            set { SetValue(DeviceDataProperty, value); }
        }
        #endregion

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (DeviceData == null) return;

            // State is cast to ServoState; any value not listed, including undefined ones, falls
            // through to Transparent.
            switch ((ServoState)DeviceData.State)
            {
                case ServoState.SearchHome:
                case ServoState.Home:
                case ServoState.Homing:
                    Background = Brushes.Yellow;
                    break;
                case ServoState.Ready:
                case ServoState.Running:
                    Background = Brushes.GreenYellow;
                    break;
                case ServoState.Fault:
                case ServoState.Disable:
                    Background = Brushes.Red;
                    break;
                default:
                    Background = Brushes.Transparent;
                    break;
            }

            // Disables the whole control, buttons included, while the servo is off; the setting is
            // refreshed only when the control re-renders, such as after DeviceData itself is set.
            IsEnabled = DeviceData.IsServoOn;
        }

        private void ButtonMovePlus_OnClick(object sender, RoutedEventArgs e)
        {
            // Steps are relative to the measured position, not the last target: feedback 12.3
            // gives a target of 12.4.
            MoveTo(DeviceData.PositionFeedback+0.1);
        }
        private void ButtonMovePlusPlus_OnClick(object sender, RoutedEventArgs e)
        {
            MoveTo(DeviceData.PositionFeedback + 1);
        }

        private void ButtonMoveMinus_OnClick(object sender, RoutedEventArgs e)
        {
            MoveTo(DeviceData.PositionFeedback - 0.1);
        }
        private void ButtonMoveMinusMinus_OnClick(object sender, RoutedEventArgs e)
        {
            MoveTo(DeviceData.PositionFeedback - 1);
        }


        private void MoveTo(double position)
        {
            // The speed is read from ServoSpeedSetPoint at the moment of the click.
            MoveTo(DeviceData.ServoSpeedSetPoint, position);
        }

        private void MoveTo(double speed,double position)
        {
            // With no Command bound, a jog click does nothing.
            if (Command == null) return;
            Command.Execute(new object[] { DeviceData.DeviceName, "MoveTo", speed, position });
        }
    }
}
