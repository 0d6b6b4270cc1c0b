// Stand-in for Abt.Controls.SciChart.ChartModifiers.ModifierGroup (a chart renderer's set of behaviours).
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Markup;

namespace Abt.Controls.SciChart.ChartModifiers
{
    /// <summary>
    /// Several modifiers attached to one chart together.
    /// </summary>
    [ContentProperty("ChildModifiers")]
    public class ModifierGroup : ChartModifierBase
    {
        public ModifierGroup()
        {
            ChildModifiers = new ObservableCollection<ChartModifierBase>();
            ChildModifiers.CollectionChanged += ChildModifiers_CollectionChanged;
        }

        public ObservableCollection<ChartModifierBase> ChildModifiers { get; private set; }

        protected override void OnAttached()
        {
            foreach (ChartModifierBase modifier in ChildModifiers)
                modifier.ParentSurface = ParentSurface;
        }

        /// <summary>
        /// Children are logical children of the group, so their bindings find the names of the
        /// view.
        /// </summary>
        private void ChildModifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            foreach (ChartModifierBase modifier in e.NewItems)
            {
                AddLogicalChild(modifier);
                modifier.ParentSurface = ParentSurface;
            }
        }
    }
}
