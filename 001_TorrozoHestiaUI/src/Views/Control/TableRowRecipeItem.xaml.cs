/*
 * Describes one recipe table row made of a name, a feedback value and a set point, with a separate
 * width for each of the three columns, plus a ScId string. All of these are dependency properties
 * for a host to set or bind, and the code-behind only loads the XAML layout. Every property uses
 * AffectsRender, so any assignment invalidates rendering.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// TableRowRecipeItem.xaml 的交互逻辑
    /// </summary>
    public partial class TableRowRecipeItem : UserControl
    {
        /// <summary>
        /// The widths are ints with defaults of 310, 90 and 90, which total 490 when none is
        /// changed.
        /// </summary>
        public static readonly DependencyProperty NameWidthProperty = DependencyProperty.Register(
           "NameWidth", typeof(int), typeof(TableRowRecipeItem), new FrameworkPropertyMetadata(310, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FeedbackWidthProperty = DependencyProperty.Register(
          "FeedbackWidth", typeof(int), typeof(TableRowRecipeItem), new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty SetPointWidthProperty = DependencyProperty.Register(
           "SetPointWidth", typeof(int), typeof(TableRowRecipeItem), new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The default is "". No code here reads ScId.
        /// </summary>
        public static readonly DependencyProperty ScIdProperty = DependencyProperty.Register(
            "ScId", typeof(string), typeof(TableRowRecipeItem), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ItemNameProperty = DependencyProperty.Register(
         "ItemName", typeof(string), typeof(TableRowRecipeItem), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// The literal 0d is required: a default value must have exactly the property type double,
        /// and an int 0 would make registration throw when the type is initialized.
        /// </summary>
        public static readonly DependencyProperty ItemFeedbackProperty = DependencyProperty.Register(
         "ItemFeedback", typeof(double), typeof(TableRowRecipeItem), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Follows the same double rule as ItemFeedback. The feedback and set point are independent
        /// values, and nothing here compares them.
        /// </summary>
        public static readonly DependencyProperty ItemSetPointProperty = DependencyProperty.Register(
         "ItemSetPoint", typeof(double), typeof(TableRowRecipeItem), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsRender));

        public int NameWidth
        {
            get { return (int)GetValue(NameWidthProperty); }
            set { SetValue(NameWidthProperty, value); }
        }

        public int FeedbackWidth
        {
            get { return (int)GetValue(FeedbackWidthProperty); }
            set { SetValue(FeedbackWidthProperty, value); }
        }

        public int SetPointWidth
        {
            get { return (int)GetValue(SetPointWidthProperty); }
            set { SetValue(SetPointWidthProperty, value); }
        }

        public string ScId
        {
            get => (string)GetValue(ScIdProperty);
            set => SetValue(ScIdProperty, value);
        }

        public string ItemName
        {
            get => (string)GetValue(ItemNameProperty);
            set => SetValue(ItemNameProperty, value);
        }

        /// <summary>
        /// The cast cannot fail, because the registration accepts only double values.
        /// </summary>
        public double ItemFeedback
        {
            get => (double)GetValue(ItemFeedbackProperty);
            set => SetValue(ItemFeedbackProperty, value);
        }

        public double ItemSetPoint
        {
            get => (double)GetValue(ItemSetPointProperty);
            set => SetValue(ItemSetPointProperty, value);
        }

        /// <summary>
        /// Loads the XAML layout. The static registrations above are already complete by then.
        /// </summary>
        public TableRowRecipeItem()
        {
            InitializeComponent();
        }
    }
}
