// Stand-in for Abt.Controls.SciChart.Visuals.Annotations.VerticalLineAnnotation (a chart renderer's vertical marker line).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Abt.Controls.SciChart.Visuals.Annotations
{
    /// <summary>
    /// A vertical line at the X value X1; it can be hidden, and moved by the user when editable.
    /// </summary>
    public class VerticalLineAnnotation : Control
    {
        public static readonly DependencyProperty X1Property = DependencyProperty.Register("X1", typeof(IComparable), typeof(VerticalLineAnnotation),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.Register("IsHidden", typeof(bool), typeof(VerticalLineAnnotation), new PropertyMetadata(true));
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(VerticalLineAnnotation));

        public IComparable X1
        {
            get { return (IComparable)GetValue(X1Property); }
            set { SetValue(X1Property, value); }
        }

        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }
    }
}
