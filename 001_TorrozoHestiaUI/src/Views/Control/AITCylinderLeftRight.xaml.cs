/*
 * Shows a left/right cylinder as two sensor indicators and two buttons. The bound DeviceData
 * supplies the two position-feedback flags, which OnRender turns into fill colours. When a button
 * is clicked, the device's DeviceName and a "MoveLeft" or "MoveRight" string go as an argument
 * array to the bound Command.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Torrozo.Core.Util;
using Torrozo.Core.Common;
using Torrozo.Core.Common.DeviceData;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITCylinderLeftRight.xaml 的交互逻辑
    /// </summary>
    public partial class AITCylinderLeftRight : UserControl
    {
        public AITCylinderLeftRight()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CommandProperty
            = DependencyProperty.Register(
                "Command", typeof(ICommand),
                typeof(AITCylinderLeftRight),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The default AITCylinderData is one object held in the property metadata, so every
        /// instance that never gets DeviceData set reads that same object.
        /// </summary>
        public static readonly DependencyProperty DeviceDataProperty
            = DependencyProperty.Register(
                "DeviceData", typeof(AITCylinderData),
                typeof(AITCylinderLeftRight),
                new FrameworkPropertyMetadata(new AITCylinderData(),
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public AITCylinderData DeviceData
        {
            get => (AITCylinderData)GetValue(DeviceDataProperty);
            set => SetValue(DeviceDataProperty, value);
        }

        /// <summary>
        /// AffectsRender on the properties makes this run again when DeviceData or Command is set
        /// to a different value; changing fields inside the same AITCylinderData object does not by
        /// itself ask for a redraw.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if(DeviceData == null)
                return;

            // A sensor drawn GreenYellow means its feedback flag is true; LightGray means false.
            SensorLeft.Fill = DeviceData.LeftPositionFeedback ? Brushes.GreenYellow : Brushes.LightGray;
            SensorRight.Fill = DeviceData.RightPositionFeedback ? Brushes.GreenYellow : Brushes.LightGray;
        }

        private void ButtonRight_OnClick(object sender, RoutedEventArgs e)
        {
            // The receiver gets element 0 as the device name and element 1 as the move string.
            Command.Execute(new object[] { this.DeviceData.DeviceName, "MoveRight" });
        }

        private void ButtonLeft_OnClick(object sender, RoutedEventArgs e)
        {
            Debug.Assert(Command != null, "Command != null");
            Command.Execute(new object[] { this.DeviceData.DeviceName, "MoveLeft" });
        }
    }
}
