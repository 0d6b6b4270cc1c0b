using System;
using Torrozo.Hestia.Common;

namespace Torrozo.Core.UI.MVVM
{
    /// <summary>
    /// The runtime data key that fills a property: "module.Name" for a device or a state value,
    /// "module.ioType.device.property" for an IO value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SubscriptionAttribute : Attribute
    {
        public SubscriptionAttribute(HestiaDevice device, string module)
        {
            Key = module + "." + device;
        }

        public SubscriptionAttribute(StateData state, string module)
        {
            Key = module + "." + state;
        }

        public SubscriptionAttribute(string property, string module, string device, string ioType)
        {
            Key = string.Join(".", module, ioType, device, property);
        }

        public string Key { get; private set; }
    }
}
