/*
 * Shows one transfer-recipe item and sends its set-point through a bound command. The width
 * properties and ItemId, ItemName, ItemFeedback and ItemSetPoint are dependency properties
 * registered with AffectsRender, for binding from the view. OnPreviewTextInput filters typed text
 * to digits, '.' and '-', using the same pattern as ControlMotorConfig. Unlike that control,
 * Button_Click has no range check. It passes Command a Tuple of ItemId and the set-point string
 * instead of an object[], so a command shared between the two must handle both argument shapes.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Torrozo.Hestia.UI.Views.Control
{
    /// <summary>
    /// ControlTransferRecipe.xaml 的交互逻辑
    /// </summary>
    public partial class ControlTransferRecipe : UserControl
    {
        public ControlTransferRecipe()
        {
            InitializeComponent();
        }

        #region Dependency Property
        /// <summary>
        /// Execute receives a Tuple&lt;string, string&gt; of ItemId and the set-point text;
        /// defaults to null.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ControlTransferRecipe),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// NameWidth defaults to 310, and FeedbackWidth, SetPointWidth and CommandWidth to 90; this
        /// class only stores these ints, and a change triggers a re-render.
        /// </summary>
        public static readonly DependencyProperty NameWidthProperty =
           DependencyProperty.Register("NameWidth", typeof(int), typeof(ControlTransferRecipe),
               new FrameworkPropertyMetadata(310, FrameworkPropertyMetadataOptions.AffectsRender));

        public int NameWidth
        {
            get { return (int)GetValue(NameWidthProperty); }
            set { SetValue(NameWidthProperty, value); }
        }

        public static readonly DependencyProperty FeedbackWidthProperty =
          DependencyProperty.Register("FeedbackWidth", typeof(int), typeof(ControlTransferRecipe),
              new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        public int FeedbackWidth
        {
            get { return (int)GetValue(FeedbackWidthProperty); }
            set { SetValue(FeedbackWidthProperty, value); }
        }

        public static readonly DependencyProperty SetPointWidthProperty =
         DependencyProperty.Register("SetPointWidth", typeof(int), typeof(ControlTransferRecipe),
             new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        public int SetPointWidth
        {
            get { return (int)GetValue(SetPointWidthProperty); }
            set { SetValue(SetPointWidthProperty, value); }
        }

        public static readonly DependencyProperty CommandWidthProperty =
       DependencyProperty.Register("CommandWidth", typeof(int), typeof(ControlTransferRecipe),
           new FrameworkPropertyMetadata(90, FrameworkPropertyMetadataOptions.AffectsRender));

        public int CommandWidth
        {
            get { return (int)GetValue(CommandWidthProperty); }
            set { SetValue(CommandWidthProperty, value); }
        }

        /// <summary>
        /// Becomes Item1 of the tuple sent on click; defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty ItemIdProperty =
          DependencyProperty.Register("ItemId", typeof(string), typeof(ControlTransferRecipe),
              new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public string ItemId
        {
            get { return (string)GetValue(ItemIdProperty); }
            set { SetValue(ItemIdProperty, value); }
        }

        public static readonly DependencyProperty ItemNameProperty =
          DependencyProperty.Register("ItemName", typeof(string), typeof(ControlTransferRecipe),
              new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.AffectsRender));

        public string ItemName
        {
            get { return (string)GetValue(ItemNameProperty); }
            set { SetValue(ItemNameProperty, value); }
        }

        /// <summary>
        /// Only stored here; the click handler does not read it.
        /// </summary>
        public static readonly DependencyProperty ItemFeedbackProperty =
         DependencyProperty.Register("ItemFeedback", typeof(double), typeof(ControlTransferRecipe),
             new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ItemFeedback
        {
            get { return (double)GetValue(ItemFeedbackProperty); }
            set { SetValue(ItemFeedbackProperty, value); }
        }

        /// <summary>
        /// Sent as Item2 via ToString(), which follows the current culture, so 2.5 becomes "2.5" or
        /// "2,5" depending on the decimal separator.
        /// </summary>
        public static readonly DependencyProperty ItemSetPointProperty =
        DependencyProperty.Register("ItemSetPoint", typeof(double), typeof(ControlTransferRecipe),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double ItemSetPoint
        {
            get { return (double)GetValue(ItemSetPointProperty); }
            set { SetValue(ItemSetPointProperty, value); }
        }
        #endregion

        #region 数据显示限制
        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled cancels the input, so rejected characters never reach the
            // text box.
            e.Handled = !IsTextAllowed(e.Text);
        }

        private static bool IsTextAllowed(string text)
        {
            // Any character outside digits, '.' and '-' makes IsMatch true and the text is
            // rejected: "-3.5" passes and "3e2" fails. Empty text is allowed, and the format of
            // the number is not checked.
            Regex regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The set-point is sent as entered, since this control has no min or max properties to
            // check it against.
            Command.Execute(Tuple.Create(ItemId, ItemSetPoint.ToString()));
        }
    }
}
