using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using Torrozo.Core.RT.Log;
using Torrozo.Core.Utilities;

namespace Torrozo.Core.UI.MVVM
{
    /// <summary>
    /// A view model that polls on a timer while it is enabled; a tick that comes while the last
    /// poll still runs is skipped.
    /// </summary>
    public class TimerViewModelBase : INotifyPropertyChanged
    {
        private const int Period = 1000;
        private readonly Timer _timer;
        private int _isPolling;

        public event PropertyChangedEventHandler PropertyChanged;

        public TimerViewModelBase(string name)
        {
            Name = name;
            _timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);
        }

        public string Name { get; private set; }

        public void Start()
        {
            EnableTimer(true);
        }

        public void EnableTimer(bool enable)
        {
            _timer.Change(enable ? 0 : Timeout.Infinite, enable ? Period : Timeout.Infinite);
        }

        private void OnTimer(object state)
        {
            if (Interlocked.Exchange(ref _isPolling, 1) == 1)
                return;
            try
            {
                Poll();
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
            }
            finally
            {
                _isPolling = 0;
            }
        }

        protected virtual void Poll()
        {
        }

        public void InvokePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for each public property, those marked [IgnorePropertyChange]
        /// too: the view models call it after they changed such values in code (config copies).
        /// </summary>
        public void InvokeAllPropertyChanged()
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                InvokePropertyChanged(property.Name);
        }

        /// <summary>
        /// Raises PropertyChanged for each public property not marked [IgnorePropertyChange]; run
        /// after each poll, so what the operator is typing is not read back over.
        /// </summary>
        protected void InvokePolledPropertyChanged()
        {
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.IsDefined(typeof(IgnorePropertyChangeAttribute), true))
                    InvokePropertyChanged(property.Name);
            }
        }
    }
}
