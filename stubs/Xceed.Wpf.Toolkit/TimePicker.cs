// Stand-in for Xceed.Wpf.Toolkit.TimePicker (a time input box).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A text box for the time of day of Value, shown as HH:mm:ss. A typed time is taken on Enter or
    /// when the box loses focus; the date part of Value is kept.
    /// </summary>
    public class TimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?), typeof(TimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((TimePicker)d).OnValueChanged(e)));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<object>), typeof(TimePicker));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            TakeText();
            base.OnLostFocus(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                TakeText();
            base.OnKeyDown(e);
        }

        /// <summary>
        /// A text that is no time of day puts the shown value back.
        /// </summary>
        private void TakeText()
        {
            TimeSpan time;
            if (TimeSpan.TryParse(Text, CultureInfo.InvariantCulture, out time) && time >= TimeSpan.Zero && time < TimeSpan.FromDays(1))
                Value = (Value.HasValue ? Value.Value.Date : DateTime.Today) + time;
            else
                ShowValue();
        }

        private void ShowValue()
        {
            Text = Value.HasValue ? Value.Value.ToString("HH:mm:ss") : string.Empty;
        }

        private void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            ShowValue();
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }
    }
}
