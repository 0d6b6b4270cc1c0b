/*
 * Draws a process module with a wafer image and a lid image. OnRender counts wafers in the bound
 * Magazine to show or hide the wafer. It places the lid at the top when IsLidOpen is true and at
 * the bottom when it is false. Both inputs are AffectsRender properties, so setting either one to
 * a new value triggers a new render.
 */
using Torrozo.Core.Equipment.MagazineDefine;
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITPm.xaml 的交互逻辑
    /// </summary>
    public partial class AITPm : UserControl
    {
        public AITPm()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty MagazineDataProperty
            = DependencyProperty.Register(
                "MagazineData", typeof(Magazine),
                typeof(AITPm),
                new FrameworkPropertyMetadata(new Magazine(),
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public Magazine MagazineData
        {
            get => (Magazine)GetValue(MagazineDataProperty);
            set => SetValue(MagazineDataProperty, value);
        }

        public static readonly DependencyProperty IsLidOpenProperty
            = DependencyProperty.Register(
                "IsLidOpen", typeof(bool),
                typeof(AITPm),
                new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.AffectsRender));

        public bool IsLidOpen
        {
            get => (bool)GetValue(IsLidOpenProperty);
            set => SetValue(IsLidOpenProperty, value);
        }

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            int waferCount = 0;

            // A Magazine without a Type leaves waferCount at 0, so the wafer stays hidden;
            // otherwise each of the first Type.Slot entries adds one when it is a Wafer.
            if (MagazineData != null && MagazineData.Type != null)
            {
                for (int i = 0; i < MagazineData.Type.Slot; i++)
                {
                    waferCount += MagazineData.SubstrateTypeArray[i] == SubstrateType.Wafer ? 1 : 0;
                }
            }

            ImgWafer.Visibility = (MagazineData == null || waferCount == 0) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
            // The lid at Top stands for open; Bottom, reached with the default false, stands for
            // closed.
            ImgLid.VerticalAlignment = IsLidOpen ? System.Windows.VerticalAlignment.Top : System.Windows.VerticalAlignment.Bottom;
        }
    }
}
