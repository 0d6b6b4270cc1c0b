using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// A local copy of runtime config values. The key "Group_Item" is the property Item of the
    /// group property Group; only the keys set here are polled and returned.
    /// </summary>
    public class SCValue
    {
        private List<string> _keys = new List<string>();

        public SCValue()
        {
            GasLineConfig = new GasLineConfigValue();
            PressureControlConfig = new PressureControlConfigValue();
            RfConfig = new RfConfigValue();
            System = new SystemValue();
            CoolingConfig = new CoolingConfigValue();
            BarcodeConfig = new BarcodeConfigValue();
            ProcessConfig = new ProcessConfigValue();
            Tm = new TmValue();
        }

        public GasLineConfigValue GasLineConfig { get; set; }

        public PressureControlConfigValue PressureControlConfig { get; set; }

        public RfConfigValue RfConfig { get; set; }

        public SystemValue System { get; set; }

        public CoolingConfigValue CoolingConfig { get; set; }

        public BarcodeConfigValue BarcodeConfig { get; set; }

        public ProcessConfigValue ProcessConfig { get; set; }

        public TmValue Tm { get; set; }

        public List<string> GetKeys()
        {
            return _keys;
        }

        public void SetKeys(List<string> keys)
        {
            _keys = new List<string>(keys);
        }

        public void AddKey(string key)
        {
            if (!_keys.Contains(key))
                _keys.Add(key);
        }

        /// <summary>
        /// Takes the key of every item of every group.
        /// </summary>
        public void RetrieveAll()
        {
            _keys = typeof(SCValue).GetProperties()
                .SelectMany(g => g.PropertyType.GetProperties().Select(i => g.Name + "_" + i.Name))
                .ToList();
        }

        /// <summary>
        /// Each value by its key; a copy, so the caller may update while it enumerates.
        /// </summary>
        public Dictionary<string, object> GetValue()
        {
            var values = new Dictionary<string, object>();
            foreach (var key in _keys)
            {
                object group;
                PropertyInfo item = Find(key, out group);
                if (item != null)
                    values[key] = item.GetValue(group, null);
            }
            return values;
        }

        /// <summary>
        /// Sets each value whose key names an item; others are passed over. A null dictionary (no
        /// answer from the runtime) changes nothing. Text is read in the current culture, the one
        /// the view models write values in.
        /// </summary>
        public void Update(Dictionary<string, object> values)
        {
            if (values == null)
                return;
            foreach (var pair in values)
            {
                object group;
                PropertyInfo item = Find(pair.Key, out group);
                if (item != null && pair.Value != null)
                    item.SetValue(group, Convert.ChangeType(pair.Value, item.PropertyType, CultureInfo.CurrentCulture), null);
            }
        }

        public void Update(string key, string value)
        {
            Update(new Dictionary<string, object> { { key, value } });
        }

        private PropertyInfo Find(string key, out object group)
        {
            group = null;
            int split = key.IndexOf('_');
            if (split < 0)
                return null;
            PropertyInfo groupProperty = typeof(SCValue).GetProperty(key.Substring(0, split));
            if (groupProperty == null)
                return null;
            group = groupProperty.GetValue(this, null);
            return group.GetType().GetProperty(key.Substring(split + 1));
        }
    }
}
