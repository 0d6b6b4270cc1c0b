// Stand-in for Abt.Controls.SciChart.Visuals.Annotations.AnnotationCollection (a chart renderer's annotations).
using System.Collections.ObjectModel;

namespace Abt.Controls.SciChart.Visuals.Annotations
{
    /// <summary>
    /// The annotations of one chart.
    /// </summary>
    public class AnnotationCollection : ObservableCollection<VerticalLineAnnotation>
    {
    }
}
