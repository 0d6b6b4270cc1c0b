using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace Torrozo.Core.UI.MVVM
{
    /// <summary>
    /// A view model whose [Subscription] properties are filled from the runtime on each tick:
    /// their keys go to PollDataFunction, and each property whose key comes back is set. Two
    /// properties may share a key; both are set.
    /// </summary>
    public class SubscriptionViewModelBase : TimerViewModelBase
    {
        private readonly Dictionary<string, List<PropertyInfo>> _subscriptions;

        public SubscriptionViewModelBase(string vmName)
            : base(vmName)
        {
            _subscriptions = new Dictionary<string, List<PropertyInfo>>();
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                var subscription = (SubscriptionAttribute)property.GetCustomAttributes(typeof(SubscriptionAttribute), true).FirstOrDefault();
                if (subscription == null)
                    continue;
                if (!_subscriptions.ContainsKey(subscription.Key))
                    _subscriptions[subscription.Key] = new List<PropertyInfo>();
                _subscriptions[subscription.Key].Add(property);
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
                List<PropertyInfo> properties;
                if (!_subscriptions.TryGetValue(pair.Key, out properties))
                    continue;
                foreach (var property in properties.Where(p => p.CanWrite))
                    property.SetValue(this, pair.Value, null);
            }
            InvokeAllPropertyChanged();
        }

        protected virtual void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
        }
    }
}
