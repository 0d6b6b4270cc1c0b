/*
 * Displays a name-and-content pair whose texts and two widths are dependency properties that a
 * host can set or bind. There is no logic beyond loading the XAML layout in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// LabledItem.xaml 的交互逻辑
    /// </summary>
    public partial class LabeledItem : UserControl
    {
        /// <summary>
        /// The literal 310 matches the int property type exactly, as registration requires of a
        /// default value; a double such as 310.0 would throw when the type is initialized. With the
        /// defaults, NameWidth and ContentWidth total 310 + 90 = 400.
        /// </summary>
        public static readonly DependencyProperty NameWidthProperty = DependencyProperty.Register(
           "NameWidth", typeof(int), typeof(LabeledItem), new FrameworkPropertyMetadata(310, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ContentWidthProperty = DependencyProperty.Register(
          "ContentWidth", typeof(int), typeof(LabeledItem), new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// With the empty-string default, the getter returns "" rather than null until a value is
        /// set. Null can still be assigned explicitly.
        /// </summary>
        public static readonly DependencyProperty ItemNameProperty = DependencyProperty.Register(
         "ItemName", typeof(string), typeof(LabeledItem), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ItemContentProperty = DependencyProperty.Register(
       "ItemContent", typeof(string), typeof(LabeledItem), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public int NameWidth
        {
            get { return (int)GetValue(NameWidthProperty); }
            set { SetValue(NameWidthProperty, value); }
        }

        public int ContentWidth
        {
            get { return (int)GetValue(ContentWidthProperty); }
            set { SetValue(ContentWidthProperty, value); }
        }

        public string ItemName
        {
            get => (string)GetValue(ItemNameProperty);
            set => SetValue(ItemNameProperty, value);
        }

        public string ItemContent
        {
            get => (string)GetValue(ItemContentProperty);
            set => SetValue(ItemContentProperty, value);
        }

        /// <summary>
        /// Loads the XAML layout, and nothing else happens here.
        /// </summary>
        public LabeledItem()
        {
            InitializeComponent();
        }
    }
}
