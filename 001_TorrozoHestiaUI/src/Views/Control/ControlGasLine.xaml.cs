/*
 * Shows one gas line built from a valve, a flow-controller record, a pressure-sensor record and a
 * command, all held as dependency properties. After each render pass, it shows or hides the named
 * PressureSensor element depending on whether a sensor device name is present. Because every
 * property uses AffectsRender, assigning a new PressureSensorData re-runs OnRender, which
 * recomputes that visibility.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

using Torrozo.Core.Common.DeviceData;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ControlGasLine.xaml 的交互逻辑
    /// </summary>
    public partial class ControlGasLine : UserControl
    {
        public static readonly DependencyProperty ValveDataProperty = DependencyProperty.Register(
               "ValveData", typeof(AITValveData), typeof(ControlGasLine), new FrameworkPropertyMetadata(new AITValveData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty MFCDataProperty = DependencyProperty.Register(
               "MFCData", typeof(AITMfcData), typeof(ControlGasLine), new FrameworkPropertyMetadata(new AITMfcData(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The default is one AITPressureSensorData shared by all instances. Whether it shows
        /// depends on its DeviceName, which OnRender checks.
        /// </summary>
        public static readonly DependencyProperty PressureSensorDataProperty = DependencyProperty.Register(
             "PressureSensorData", typeof(AITPressureSensorData), typeof(ControlGasLine), new FrameworkPropertyMetadata(new AITPressureSensorData(), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(ControlGasLine), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public AITValveData ValveData
        {
            get => (AITValveData)GetValue(ValveDataProperty);
            set => SetValue(ValveDataProperty, value);
        }

        public AITMfcData MFCData
        {
            get => (AITMfcData)GetValue(MFCDataProperty);
            set => SetValue(MFCDataProperty, value);
        }

        public AITPressureSensorData PressureSensorData
        {
            get => (AITPressureSensorData)GetValue(PressureSensorDataProperty);
            set => SetValue(PressureSensorDataProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public ControlGasLine()
        {
            // InitializeComponent assigns the named PressureSensor element, which OnRender
            // dereferences.
            InitializeComponent();
        }

        /// <summary>
        /// The visibility is re-evaluated only when WPF renders the control, not inside a
        /// property-changed callback.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Hidden, not Collapsed, keeps the sensor's layout space. For example, a null record,
            // or a record whose DeviceName is null or "", hides the sensor, while any non-empty
            // name shows it. Changing DeviceName inside the same record does not invalidate
            // rendering through this property.
            PressureSensor.Visibility = PressureSensorData == null || string.IsNullOrEmpty(PressureSensorData.DeviceName) ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
