/*
 * Draws an input rail with a sliding carriage, a lifting pin, rollers and two wafer images, all
 * set from bound data in OnRender. The left/right cylinder's feedback places the carriage grid,
 * and the up/down cylinder's feedback places the pin. IsRolling swaps the stopped and running
 * roller images. The Magazine's wafer count, together with the carriage side, decides which wafer
 * image shows. XMoveTo, YMoveTo and Relocate are separate animation helpers that OnRender does not
 * call.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.Equipment.MagazineDefine;
using System.Windows.Media.Animation;
using System.Windows.Media;
using Torrozo.Core.Util;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITRailIn.xaml 的交互逻辑
    /// </summary>
    public partial class AITRailIn : UserControl
    {
        /// <summary>
        /// Of these four trigger objects, the constructor sets CLK only on the left and up ones;
        /// right and down keep their initial state.
        /// </summary>
        R_TRIG _trigMoveRight = new R_TRIG();
        R_TRIG _trigMoveLeft = new R_TRIG();
        R_TRIG _trigMoveUp = new R_TRIG();
        R_TRIG _trigMoveDown = new R_TRIG();

        public AITRailIn()
        {
            InitializeComponent();
            this._trigMoveLeft.CLK = true;
            this._trigMoveUp.CLK = true;
        }

        public static readonly DependencyProperty DeviceDataLeftRightProperty
            = DependencyProperty.Register(
                "DeviceDataLeftRight", typeof(AITCylinderData),
                typeof(AITRailIn),
                new FrameworkPropertyMetadata(new AITCylinderData(),
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public AITCylinderData DeviceDataLeftRight
        {
            get => (AITCylinderData)GetValue(DeviceDataLeftRightProperty);
            set => SetValue(DeviceDataLeftRightProperty, value);
        }

        public static readonly DependencyProperty DeviceDataUpDownProperty
            = DependencyProperty.Register(
                "DeviceDataUpDown", typeof(AITCylinderData),
                typeof(AITRailIn),
                new FrameworkPropertyMetadata(new AITCylinderData(),
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public AITCylinderData DeviceDataUpDown
        {
            get => (AITCylinderData)GetValue(DeviceDataUpDownProperty);
            set => SetValue(DeviceDataUpDownProperty, value);
        }

        public static readonly DependencyProperty IsRollingProperty
            = DependencyProperty.Register(
                "IsRolling", typeof(bool),
                typeof(AITRailIn),
                new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public bool IsRolling
        {
            get => (bool)GetValue(IsRollingProperty);
            set => SetValue(IsRollingProperty, value);
        }

        public static readonly DependencyProperty MagazineDataProperty
            = DependencyProperty.Register(
                "MagazineData", typeof(Magazine),
                typeof(AITRailIn),
                new FrameworkPropertyMetadata(new Magazine(),
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public Magazine MagazineData
        {
            get => (Magazine)GetValue(MagazineDataProperty);
            set => SetValue(MagazineDataProperty, value);
        }

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            this.ImageRollerStop.Visibility = IsRolling ? Visibility.Hidden : Visibility.Visible;
            this.ImageRollerRunning.Visibility = IsRolling ? Visibility.Visible : Visibility.Hidden;

            // Left feedback wins when both flags are true; with neither flag set the carriage grid
            // sits at Center.
            if (DeviceDataLeftRight != null)
            {
                gridContainer.HorizontalAlignment = DeviceDataLeftRight.LeftPositionFeedback ? System.Windows.HorizontalAlignment.Left : (DeviceDataLeftRight.RightPositionFeedback ? System.Windows.HorizontalAlignment.Right : System.Windows.HorizontalAlignment.Center);
            }

            if (DeviceDataUpDown != null)
            {
                // Same order for the pin: Up first, then Down, and Center while neither end
                // reports.
                ImagePin.VerticalAlignment = DeviceDataUpDown.UpPositionFeedback ? System.Windows.VerticalAlignment.Top : (DeviceDataUpDown.DownPositionFeedback ? System.Windows.VerticalAlignment.Bottom : System.Windows.VerticalAlignment.Center);
            }

            int waferCount = 0;

            if (MagazineData != null && MagazineData.Type != null)
            {
                for (int i = 0; i < MagazineData.Type.Slot; i++)
                {
                    waferCount += MagazineData.SubstrateTypeArray[i] == SubstrateType.Wafer ? 1 : 0;
                }
            }

            // The left wafer image hides while the carriage reports the right position, and the
            // right one hides at the left position. Example: with LeftPositionFeedback true,
            // RightPositionFeedback false and one wafer, only ImgWaferLeft shows. Both flags false
            // show both images, and both true show neither.
            ImgWaferLeft.Visibility = (MagazineData == null || waferCount == 0 || DeviceDataLeftRight == null || DeviceDataLeftRight.RightPositionFeedback) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
            this.ImgWaferRight.Visibility = (MagazineData == null || waferCount == 0 || DeviceDataLeftRight == null || DeviceDataLeftRight.LeftPositionFeedback) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Replaces the image's RenderTransform with a new TranslateTransform and animates its X
        /// for one second with sine easing. The animation starts at position.X and moves by to
        /// minus from, so from and to fix only the distance. Example: position.X 50, from 0 and to
        /// 120 slide the image from 50 to 170.
        /// </summary>
        public void XMoveTo(Image target, double from, double to, Point position)
        {
            double xValue = Canvas.GetLeft(target);

            TranslateTransform transformImage = new TranslateTransform();

            DoubleAnimation xAnimation = new DoubleAnimation(from, to, TimeSpan.FromSeconds(1)) { EasingFunction = new SineEase() };

            // With From and To cleared only By remains, so the animation runs from the transform's
            // base value, set to position.X below, by the given distance.
            xAnimation.From = null;
            xAnimation.To = null;
            xAnimation.By = to - from;

            transformImage.X = position.X;
            transformImage.Y = position.Y;
            target.RenderTransform = transformImage;

            transformImage.BeginAnimation(TranslateTransform.XProperty, xAnimation);

        }

        /// <summary>
        /// Works like XMoveTo on the Y axis: the new transform starts at position and its Y moves
        /// by to minus from over one second.
        /// </summary>
        public void YMoveTo(Image target, double from, double to, Point position)
        {
            double xValue = Canvas.GetLeft(target);

            TranslateTransform transformImage = new TranslateTransform();

            DoubleAnimation yAnimation = new DoubleAnimation(from, to, TimeSpan.FromSeconds(1)) { EasingFunction = new SineEase() };

            yAnimation.From = null;
            yAnimation.To = null;
            yAnimation.By = to - from;


            // The transform is attached before its X and Y are set; because it is the same object,
            // the result matches XMoveTo's order.
            target.RenderTransform = transformImage;
            transformImage.X = position.X;
            transformImage.Y = position.Y;

            transformImage.BeginAnimation(TranslateTransform.YProperty, yAnimation);

        }

        /// <summary>
        /// Moves an element on a Canvas to location, handling each axis on its own. An axis is
        /// animated only when animate is true, the element is visible and the gap is over 5 units.
        /// The duration is 3 ms per unit of gap, so a 100 unit move takes 300 ms. If Left or Top
        /// was never set, GetLeft or GetTop returns NaN, the comparison fails and the value is set
        /// directly.
        /// </summary>
        protected virtual void Relocate(FrameworkElement element, Point location, bool animate)
        {
            double leftDiff = Math.Abs(Canvas.GetLeft(element) - location.X);
            if (animate && element.IsVisible && leftDiff > 5)
            {
                DoubleAnimation anim = new DoubleAnimation(location.X, TimeSpan.FromMilliseconds(leftDiff * 3));
                anim.IsAdditive = true;
                element.BeginAnimation(Canvas.LeftProperty, anim);
            }
            else
            {
                // Also reached for hidden elements and small moves of 5 units or less. An earlier
                // animation still holds its end value, so it is removed for the new one to show.
                element.BeginAnimation(Canvas.LeftProperty, null);
                Canvas.SetLeft(element, location.X);
            }

            double topDiff = Math.Abs(Canvas.GetTop(element) - location.Y);
            if (animate && element.IsVisible && topDiff > 5)
            {
                DoubleAnimation anim = new DoubleAnimation(location.Y, TimeSpan.FromMilliseconds(topDiff * 3));

                anim.IsAdditive = true;
                element.BeginAnimation(Canvas.TopProperty, anim);
            }
            else
            {
                element.BeginAnimation(Canvas.TopProperty, null);
                Canvas.SetTop(element, location.Y);
            }
        }
    }
}
