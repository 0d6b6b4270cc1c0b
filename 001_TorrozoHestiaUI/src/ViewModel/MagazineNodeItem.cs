using System.Collections.Generic;
using System.ComponentModel;

namespace Torrozo.Hestia.UI.ViewModel
{
    /// <summary>
    /// The recipe of one magazine type: Name is the type's id, DisplayName its name, Items the
    /// product info and taught positions by item id.
    /// </summary>
    public class MagazineNodeItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public MagazineNodeItem()
        {
            Items = new Dictionary<string, string>();
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public int Slot { get; set; }

        public Dictionary<string, string> Items { get; private set; }

        /// <summary>
        /// Raises PropertyChanged for every property.
        /// </summary>
        public void InvokePropertyChanged()
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(null));
        }
    }
}
