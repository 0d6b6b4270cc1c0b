/*
 * Shows and edits hardware-related system configuration and device statistics. Sensor readings and
 * the RF generator and pump statistics come in through Subscription-tagged properties. The
 * configuration itself lives in two SCValue objects. SetConfig sends chosen set points one by one
 * through the SetSystemConfig operation, and Reset zeroes counters or device statistics.
 * UpdateConfig re-polls both SCValues and raises change notification for every property, and
 * InvokeBeforeUpdateProperty watches incoming data for the first statistics object of each device.
 */
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.RT.Log;
using Torrozo.Core.RT.SCCore;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;

namespace Torrozo.Hestia.UI.ViewModel
{
    public class HardwareConfigViewModel : UIViewModelBase
    {
        /// <summary>
        /// InvokeBeforeUpdateProperty looks for this value under the key "Device.System." plus the
        /// device name.
        /// </summary>
        [Subscription(HestiaDevice.RfGenerator, "Device.System")]
        public AITStatisticsData RfStatistics { get; set; }

        [Subscription(HestiaDevice.PmPump, "Device.System")]
        public AITStatisticsData PumpStatistics { get; set; }

        /// <summary>
        /// 气体1压力
        /// </summary>
        [Subscription("Feedback", "System", "PressureSensorGas1", "IoPressureSensor")]
        public double Gas1Pressure { get; set; }

        /// <summary>
        /// 气体2压力
        /// </summary>
        [Subscription("Feedback", "System", "PressureSensorGas2", "IoPressureSensor")]
        public double Gas2Pressure { get; set; }

        /// <summary>
        /// 气体3压力
        /// </summary>
        [Subscription("Feedback", "System", "PressureSensorGas3", "IoPressureSensor")]
        public double Gas3Pressure { get; set; }

        /// <summary>
        /// 气体4压力
        /// </summary>
        [Subscription("Feedback", "System", "PressureSensorGas4", "IoPressureSensor")]
        public double Gas4Pressure { get; set; }

        /// <summary>
        /// 气体5压力
        /// </summary>
        [Subscription("Feedback", "System", "PressureSensorGas5", "IoPressureSensor")]
        public double Gas5Pressure { get; set; }

        /// <summary>
        /// 气体N2压力
        /// </summary>
        [Subscription("Feedback", "System", "PressureSensorN2", "IoPressureSensor")]
        public double N2Pressure { get; set; }

        /// <summary>
        /// 气体CDA压力
        /// </summary>
        [Subscription("Feedback", "System", "PressureSensorCda", "IoPressureSensor")]
        public double CdaPressure { get; set; }

        [Subscription("Feedback", "System", "FlowSensorPump", "IoWaterFlowSensor")]
        public double PumpWaterFlow { get; set; }

        [Subscription("Feedback", "System", "FlowSensorRf", "IoWaterFlowSensor")]
        public double RfWaterFlow { get; set; }

        [Subscription("Feedback", "System", "ThermalCoupleCoolingWaterIn", "IoThermalCouple")]
        public double InletWaterTemperature { get; set; }

        public ICommand SetConfigCommand { get; private set; }


        [IgnorePropertyChange]
        public ICommand ResetCommand { get; set; }

        /// <summary>
        /// ConfigFeedBack holds values polled from the runtime; ConfigSetPoint holds the values the
        /// view edits and SetConfig sends.
        /// </summary>
        [IgnorePropertyChange]
        public SCValue ConfigFeedBack { get; set; }

        [IgnorePropertyChange]
        public SCValue ConfigSetPoint { get; set; }

        /// <summary>
        /// Both SCValues are prepared with RetrieveAll here, whereas ProcessConfigViewModel gives
        /// its SCValues a fixed key list; UpdateConfig polls whatever keys each one reports through
        /// GetKeys.
        /// </summary>
        public HardwareConfigViewModel() : base("HardwareConfigViewModel")
        {
            SetConfigCommand = new DelegateCommand<object>(SetConfig);
            ResetCommand = new DelegateCommand<object>(Reset);

            ConfigFeedBack = new SCValue();
            ConfigSetPoint = new SCValue();

            ConfigFeedBack.RetrieveAll();
            ConfigSetPoint.RetrieveAll();
        }

        /// <summary>
        /// Sends the set points named in param, a ';'-separated list of dotted paths. An entry
        /// "A.B.C" becomes the config name "B_C", and its value is read by reflection from property
        /// B of ConfigSetPoint and then from property C of that group; the first segment is
        /// ignored. No refresh follows, so the feedback values change only when UpdateConfig runs.
        /// </summary>
        private void SetConfig(object param)
        {
            string paramVal = param.ToString();

            string[] Parameters = paramVal.Split(';');
            foreach (string item in Parameters)
            {
                // Empty entries, such as the one after a trailing ';', are skipped.
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }

                string[] parts = item.Split('.');
                // An entry without exactly three segments is logged together with the whole param
                // and skipped; later entries still run.
                if (parts.Length != 3)
                {
                    LOG.Error("Error SetConfig parameter" + param);
                    continue;
                }

                string name = parts[1] + "_" + parts[2];

                object dataValue = null;

                // If no group or item name matches, nothing is sent for that entry and nothing is
                // logged.
                foreach (var groupProperty in typeof(SCValue).GetProperties())
                {
                    if (groupProperty.Name == parts[1])
                    {
                        object group = groupProperty.GetValue(ConfigSetPoint, null);

                        foreach (var itemProperty in group.GetType().GetProperties())
                        {
                            if (itemProperty.Name == parts[2])
                            {
                                dataValue = itemProperty.GetValue(group, null);

                                // The property's object is sent as it is, not converted to a
                                // string as SetAllConfig in ProcessConfigViewModel does.
                                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SetSystemConfig.ToString(), new object[]
                                {
                                   name, dataValue
                                });

                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the case by exact string match. The two total counters are set to 0, and their
        /// ResetTime key gets the local time as "yyyy-MM-dd HH:mm:ss". Any other value is passed as
        /// a name to ResetHardwareStatisticsData with the Reset operation. Every case ends with
        /// UpdateConfig so the screen shows the new values.
        /// </summary>
        private void Reset(object param)
        {
            if(param.ToString() == "System_TotalBatchCount")
            {
                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SetSystemConfig.ToString(), new object[]
                {
                        "System_TotalBatchCount", 0
                });

                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SetSystemConfig.ToString(), new object[]
                {
                        "System_TotalBatchCountResetTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                });
            }
            else if (param.ToString() == "System_TotalProcessedMaterialCount")
            {
                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SetSystemConfig.ToString(), new object[]
                {
                        "System_TotalProcessedMaterialCount", 0
                });

                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SetSystemConfig.ToString(), new object[]
                {
                        "System_TotalProcessedMaterialCountResetTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                });
            }
            else
            {
                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.ResetHardwareStatisticsData.ToString(), new object[]
                {
                        param.ToString(), AITStatisticsOperation.Reset.ToString()
                });
            }
            UpdateConfig();
        }

        /// <summary>
        /// Polls the runtime for the keys of both SCValues, then raises change notification for
        /// every property; edits in ConfigSetPoint that were not sent are overwritten.
        /// </summary>
        public void UpdateConfig()
        {
            ConfigFeedBack.Update(Singleton<UiApplication>.Instance.WCF.Query.PollConfig(ConfigFeedBack.GetKeys()));
            ConfigSetPoint.Update(Singleton<UiApplication>.Instance.WCF.Query.PollConfig(ConfigSetPoint.GetKeys()));

            InvokeAllPropertyChanged();
        }

        /// <summary>
        /// Receives the incoming subscription data. While RfStatistics or PumpStatistics is still
        /// null, a non-null AITStatisticsData under its key raises change for the matching
        /// PMIntervalSetPoint name, so bindings on that name refresh when statistics first arrive.
        /// Once the property holds a value, its check is skipped.
        /// </summary>
        protected override void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
            if(RfStatistics == null)
            {
                string key = "Device.System." + HestiaDevice.RfGenerator;
                if (data.ContainsKey(key))
                {
                    AITStatisticsData val = data[key] as AITStatisticsData;
                    if (val != null)
                    {
                        InvokePropertyChanged("RfStatisticsPMIntervalSetPoint");
                    }
                }
            }

            if (PumpStatistics == null)
            {
                string key = "Device.System." + HestiaDevice.PmPump;
                if (data.ContainsKey(key))
                {
                    AITStatisticsData val = data[key] as AITStatisticsData;
                    if (val != null)
                    {
                        InvokePropertyChanged("PumpStatisticsPMIntervalSetPoint");
                    }
                }
            }
        }
    }
}
