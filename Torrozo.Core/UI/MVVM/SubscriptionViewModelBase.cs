using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace Torrozo.Core.UI.MVVM
{
    /// <summary>
    /// A view model whose [Subscription] properties are filled from the runtime on each tick:
    /// their keys go to PollDataFunction, and each property whose key comes back is set.
    /// </summary>
    public class SubscriptionViewModelBase : TimerViewModelBase
    {
        private readonly Dictionary<string, PropertyInfo> _subscriptions;

        public SubscriptionViewModelBase(string vmName)
            : base(vmName)
        {
            _subscriptions = new Dictionary<string, PropertyInfo>();
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var subscription = (SubscriptionAttribute)property.GetCustomAttributes(typeof(SubscriptionAttribute), true).FirstOrDefault();
                if (subscription != null)
                    _subscriptions[subscription.Key] = property;
            }
        }

        public Func<IEnumerable<string>, Dictionary<string, object>> PollDataFunction { get; set; }

        public Action<string[]> InvokeFunction { get; set; }

        public Action<string, string> DeviceFunction { get; set; }

        public Action<object[]> DeviceControlFunction { get; set; }

        public ICommand InvokeCommand { get; set; }

        protected override void Poll()
        {
            if (PollDataFunction == null || _subscriptions.Count == 0)
                return;
            var data = PollDataFunction(_subscriptions.Keys.ToList());
            if (data == null)
                return;
            InvokeBeforeUpdateProperty(data);
            foreach (var pair in data)
            {
                PropertyInfo property;
                if (_subscriptions.TryGetValue(pair.Key, out property) && property.CanWrite)
                    property.SetValue(this, pair.Value, null);
            }
            InvokePolledPropertyChanged();
        }

        protected virtual void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
        }
    }
}
