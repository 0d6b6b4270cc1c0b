/*
 * A gas-line control that shows one valve, one mass-flow controller and one pressure sensor bound
 * in through dependency properties, plus a command property for the host. Its only logic hides the
 * pressure sensor element whenever no sensor with a device name is bound, and this check runs
 * during rendering. Because every property is registered with AffectsRender, assigning a new data
 * object triggers a fresh render and so rechecks that visibility.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Torrozo.Core.Common.DeviceData;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// GasLineView.xaml 的交互逻辑
    /// </summary>
    public partial class GasLineView
    {
        /// <summary>
        /// The default AITValveData is created once at registration and shared by every instance
        /// that has no bound value; the other data properties follow the same pattern.
        /// </summary>
        public static readonly DependencyProperty ValveDataProperty =
            DependencyProperty.Register("ValveData", typeof(AITValveData),
                typeof(GasLineView),
                new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));
        public AITValveData ValveData
        {
            get { return (AITValveData)GetValue(ValveDataProperty); }
            set { SetValue(ValveDataProperty, value); }
        }

        public static readonly DependencyProperty MFCDataProperty =
            DependencyProperty.Register("MFCData", typeof(AITMfcData),
                typeof(GasLineView),
                new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));
        public AITMfcData MFCData
        {
            get { return (AITMfcData)GetValue(MFCDataProperty); }
            set { SetValue(MFCDataProperty, value); }
        }

        public static readonly DependencyProperty PressureSensorDataProperty =
            DependencyProperty.Register("PressureSensorData", typeof(AITPressureSensorData),
                typeof(GasLineView),
                new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));
        public AITPressureSensorData PressureSensorData
        {
            get { return (AITPressureSensorData)GetValue(PressureSensorDataProperty); }
            set { SetValue(PressureSensorDataProperty, value); }
        }

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand),
                typeof(GasLineView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public GasLineView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only assigning a new PressureSensorData object invalidates rendering; a change to
        /// DeviceName inside the same object does not rerun this check by itself. Hidden keeps the
        /// element's layout space, so the other parts do not shift when the sensor is absent.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            //show the pressure sensor reading only when a sensor is configured
            PressureSensor.Visibility = PressureSensorData == null || string.IsNullOrEmpty(PressureSensorData.DeviceName) ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
