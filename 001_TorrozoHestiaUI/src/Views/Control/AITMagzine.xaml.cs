/*
 * Shows a magazine and shows its wafer image only while at least one slot of the bound Magazine
 * holds a wafer. The check runs on each render, so it follows MagazineData being set to a new
 * value.
 */
using Torrozo.Core.Equipment.MagazineDefine;
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// AITMagzine.xaml 的交互逻辑
    /// </summary>
    public partial class AITMagzine : UserControl
    {
        public AITMagzine()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty MagazineDataProperty
            = DependencyProperty.Register(
                "MagazineData", typeof(Magazine),
                typeof(AITMagzine),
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

            int waferCount = 0;

            if (MagazineData != null && MagazineData.Type != null)
            {
                // Only the first Type.Slot entries of SubstrateTypeArray are read, so the array
                // needs at least that many. Example: Slot 3 with Wafer, another type, Wafer gives
                // waferCount 2.
                for (int i = 0; i < MagazineData.Type.Slot; i++)
                {
                    waferCount += MagazineData.SubstrateTypeArray[i] == SubstrateType.Wafer ? 1 : 0;
                }
            }

            // Hidden keeps the image's layout space, so the control does not resize when the wafer
            // disappears.
            imgWafer.Visibility = (MagazineData == null || waferCount == 0) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
        }
    }
}
