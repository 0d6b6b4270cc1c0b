/*
 * Base for view models that raise INotifyPropertyChanged by name. It can raise the event for one
 * property or, with the parameterless overload, for every public property of the runtime type, so
 * bound controls re-read all of them.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Torrozo.UI.Charting.ViewModel
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        public void InvokePropertyChanged(string propertyName)
        {
            var e = new PropertyChangedEventArgs(propertyName);
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot lead to a call on null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void InvokePropertyChanged()
        {
            Type type = this.GetType();
            System.Reflection.PropertyInfo[] propertyInfoArr = type.GetProperties();
            foreach (PropertyInfo info in propertyInfoArr)
            {
                this.InvokePropertyChanged(info.Name);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
