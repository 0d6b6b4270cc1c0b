/*
 * Shows an up/down cylinder. OnRender colours SensorUp and SensorDown from the bound DeviceData
 * feedback flags, and each button passes the device name with "MoveUp" or "MoveDown" to the bound
 * Command as a two-element object array.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.Util;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITCylinderUpDown.xaml 的交互逻辑
    /// </summary>
    public partial class AITCylinderUpDown : UserControl
    {
        public AITCylinderUpDown()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty CommandProperty
            = DependencyProperty.Register(
                "Command", typeof(ICommand),
                typeof(AITCylinderUpDown),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The default AITCylinderData is a single object in the metadata, shared by every instance
        /// whose DeviceData is never set.
        /// </summary>
        public static readonly DependencyProperty DeviceDataProperty
            = DependencyProperty.Register(
                "DeviceData", typeof(AITCylinderData),
                typeof(AITCylinderUpDown),
                new FrameworkPropertyMetadata(new AITCylinderData(),
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public AITCylinderData DeviceData
        {
            get => (AITCylinderData)GetValue(DeviceDataProperty);
            set => SetValue(DeviceDataProperty, value);
        }

        /// <summary>
        /// Runs again when DeviceData is replaced with a different object, because of
        /// AffectsRender; edits inside the current object are not picked up until something else
        /// causes a render.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (DeviceData == null)
                return;

            this.SensorUp.Fill = DeviceData.UpPositionFeedback ? Brushes.GreenYellow : Brushes.LightGray;
            this.SensorDown.Fill = DeviceData.DownPositionFeedback ? Brushes.GreenYellow : Brushes.LightGray;
        }

        private void ButtonMoveUp_OnClick(object sender, RoutedEventArgs e)
        {
            // Element 0 carries the device name and element 1 the move string; with a null Command
            // or DeviceData at click time this call throws.
            Command.Execute(new object[] { this.DeviceData.DeviceName, "MoveUp" });
        }

        private void ButtonMoveDown_OnClick(object sender, RoutedEventArgs e)
        {
            Command.Execute(new object[] { this.DeviceData.DeviceName, "MoveDown" });
        }
    }
}
