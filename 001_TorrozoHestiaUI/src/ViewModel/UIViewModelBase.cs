/*
 * Base for the UI view models. It wires the subscription base's poll, invoke and device delegates
 * to the service, holds local configuration values in SCLocal, and builds the set of monitorable
 * data items. GetDataElements copies the monitor list from SystemConfigManager, refreshes
 * configuration, renames or drops gas items by each line's enable flag and name, and drops
 * throttle-valve, pump and RF items whose features are disabled. The culture overload then keeps
 * one display name per item. UpdateAllConfig polls only the keys registered in SCLocal, so derived
 * view models register the settings they need.
 */
using Torrozo.Core.RT.SCCore;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using Torrozo.Hestia.UI.Config;
using System;
using System.Collections.Generic;
using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;

namespace Torrozo.Hestia.UI.ViewModel
{
    public class UIViewModelBase : SubscriptionViewModelBase
    {
        /// <summary>
        /// Module names that derived classes pass in their Subscription attributes.
        /// </summary>
        protected const string SystemDeviceModule = "Device.System";
        protected const string PlatformDeviceModule = "Device.Platform";
        protected const string SystemStateModule = "System";
        protected const string ChamberStateModule = "Chamber";
        protected const string PlatformStateModule = "Platform";

        [IgnorePropertyChange]
        protected SCValue SCLocal { get; set; }

        [IgnorePropertyChange] 
        private List<Tuple<string, string, string, bool>> _allDataItems = new List<Tuple<string, string, string, bool>>();

        public UIViewModelBase(string vmName) : base(vmName)
        {
            SCLocal = new SCValue();
            PollDataFunction = keys => UiApplication.Instance.WCF.Query.PollData(keys);
            InvokeFunction = param =>
            {
                // One to three strings are forwarded; any other length sends nothing.
                if (param.Length == 1)
                    UiApplication.Instance.WCF.InvokeService_DoOperation(param[0]);
                else if (param.Length == 2)
                    UiApplication.Instance.WCF.InvokeService_DoOperation(param[0], param[1]);
                else if (param.Length == 3)
                    UiApplication.Instance.WCF.InvokeService_DoOperation(param[0], param[1], param[2]);
            };

            // Sent as the Device operation name followed by the device and operation names.
            DeviceFunction =
                (deviceName, operationName) => UiApplication.Instance.WCF.InvokeService_DoOperation(
                    RtOperation.Device.ToString(), deviceName, operationName);

            DeviceControlFunction = 
                args =>
                {
                    // Two to four args follow the Device operation name; any other count sends
                    // nothing.
                    if(args.Length == 2)
                        UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.Device.ToString(), args[0], args[1]);
                    else if (args.Length == 3)
                        UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.Device.ToString(), args[0], args[1], args[2]);
                    else if (args.Length == 4)
                        UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.Device.ToString(), args[0], args[1], args[2], args[3]);
                };

            // Read once per instance; GetDataElements works on a copy, so its removals never
            // shrink this list.
            _allDataItems = SystemConfigManager.Instance.GetMonitorDataList();
        }

        public void UpdateAllConfig()
        {
            // Only registered keys are polled, so unregistered values keep whatever they held
            // before.
            SCLocal.Update(UiApplication.Instance.WCF.Query.PollConfig(SCLocal.GetKeys()));
        }

        public Dictionary<string, Tuple<string, string, bool>> GetDataElements(string culture)
        {
            Dictionary<string, Tuple<string, string, bool>> dict = new Dictionary<string, Tuple<string, string, bool>>();
            var items = GetDataElements();
            foreach (var kv in items)
            {
                // For "zh-CN" Item3 becomes the display name, otherwise Item2; e.g. "en-US" gives
                // (key, Item2, Item4). Keys come from a dictionary, so Add cannot meet a
                // duplicate.
                dict.Add(kv.Key, Tuple.Create(kv.Value.Item1, culture == "zh-CN" ? kv.Value.Item3 : kv.Value.Item2, kv.Value.Item4));
            }
            return dict;
        }

        public Dictionary<string, Tuple<string, string, string, bool>> GetDataElements()
        {
            // Configuration is refreshed from the service on every call, so the enable flags below
            // are current.
            UpdateAllConfig();
            var dicItems = new Dictionary<string, Tuple<string, string, string, bool>>();

            foreach (Tuple<string, string, string, bool> item in _allDataItems)
            {
                // The indexer lets a later entry with the same key replace an earlier one instead
                // of throwing.
                dicItems[item.Item1] = item;
            }

            // Each gas line has a FeedBack and a SetPoint item, and both get the same rename or
            // removal.
            UpdateGasItem(SCLocal.GasLineConfig.Gas1Enable, SCLocal.GasLineConfig.Gas1Name, "Gas1", "System.IoMfc.MfcGas1.FeedBack", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas1Enable, SCLocal.GasLineConfig.Gas1Name, "Gas1", "System.IoMfc.MfcGas1.SetPoint", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas2Enable, SCLocal.GasLineConfig.Gas2Name, "Gas2", "System.IoMfc.MfcGas2.FeedBack", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas2Enable, SCLocal.GasLineConfig.Gas2Name, "Gas2", "System.IoMfc.MfcGas2.SetPoint", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas3Enable, SCLocal.GasLineConfig.Gas3Name, "Gas3", "System.IoMfc.MfcGas3.FeedBack", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas3Enable, SCLocal.GasLineConfig.Gas3Name, "Gas3", "System.IoMfc.MfcGas3.SetPoint", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas4Enable, SCLocal.GasLineConfig.Gas4Name, "Gas4", "System.IoMfc.MfcGas4.FeedBack", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas4Enable, SCLocal.GasLineConfig.Gas4Name, "Gas4", "System.IoMfc.MfcGas4.SetPoint", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas5Enable, SCLocal.GasLineConfig.Gas5Name, "Gas5", "System.IoMfc.MfcGas5.FeedBack", dicItems);
            UpdateGasItem(SCLocal.GasLineConfig.Gas5Enable, SCLocal.GasLineConfig.Gas5Name, "Gas5", "System.IoMfc.MfcGas5.SetPoint", dicItems);

            // Remove on an absent key returns false, so these steps work whether or not the
            // monitor list holds the items.
            if (!SCLocal.PressureControlConfig.EnableThrottleValve)
            {
                dicItems.Remove("System.IoThrottleValve.ThrottleValve.TVPosition");
                dicItems.Remove("System.IoThrottleValve.ThrottleValve.TVPositionSetPoint");
                dicItems.Remove("System.IoThrottleValve.ThrottleValve.TVPressure");
                dicItems.Remove("System.IoThrottleValve.ThrottleValve.TVPressureSetPoint");
            }

            if (!SCLocal.PressureControlConfig.PumpEnableN2Pressure)
            {
                dicItems.Remove("System.IoPump.MainPump.N2PressureValue");
            }

            if (!SCLocal.PressureControlConfig.PumpEnableWaterFlow)
            {
                dicItems.Remove("System.IoPump.MainPump.WaterFlowValue");
            }

            if (!SCLocal.RfConfig.EnableC1C2Position)
            {
                dicItems.Remove("System.IoRf.Rf.RFMatchPositionC1Feedback");
                dicItems.Remove("System.IoRf.Rf.RFMatchPositionC2Feedback");
                dicItems.Remove("System.IoRf.Rf.RFMatchPositionC1SetPoint");
                dicItems.Remove("System.IoRf.Rf.RFMatchPositionC2SetPoint");
            }

            if (!SCLocal.RfConfig.EnableReflectPower)
            {
                dicItems.Remove("System.IoRf.Rf.RFReflectPower");
            }

            if (!SCLocal.RfConfig.EnablePulsingFunction)
            {
                dicItems.Remove("System.IoRf.Rf.RFFrequency");
                dicItems.Remove("System.IoRf.Rf.RFDuty");
            }

            return dicItems;
        }

        /// <summary>
        /// When the line is enabled and the key exists, the id inside both display names is
        /// replaced by the configured name, e.g. "Gas1 Flow" with name "Ar" becomes "Ar Flow".
        /// Otherwise the key is removed, which does nothing if it is absent.
        /// </summary>
        private void UpdateGasItem(bool enable, string display, string id, string key, Dictionary<string, Tuple<string, string, string, bool>> dicItems)
        {
            if (enable && dicItems.ContainsKey(key))
            {
                dicItems[key] = Tuple.Create(key, dicItems[key].Item2.Replace(id, display), dicItems[key].Item3.Replace(id, display), dicItems[key].Item4);
            }
            else
            {
                dicItems.Remove(key);
            }
        }
    }
} 
