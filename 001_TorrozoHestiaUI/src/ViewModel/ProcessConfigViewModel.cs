/*
 * Edits the process-related part of the system configuration, limited to the fixed key list in
 * _configItems. ConfigFeedback holds values polled from the runtime and ConfigSetPoint holds the
 * values being edited, and both get the same keys. Set points reach the runtime either per item
 * through SetConfig or all at once through SetAllConfig. They can also be saved to or loaded from
 * an XML .cfg file. Saving writes the feedback values, while loading changes only the set points,
 * which still have to be sent.
 */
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
using System.Windows;
using System.Windows.Input;
using System.Xml;

namespace Torrozo.Hestia.UI.ViewModel
{
    class ProcessConfigViewModel : UIViewModelBase
    {
        [IgnorePropertyChange]
        public SCValue ConfigFeedback { get; set; }

        [IgnorePropertyChange]
        public SCValue ConfigSetPoint { get; set; }

        [IgnorePropertyChange]
        public ICommand SetConfigCommand { get; private set; }

        [IgnorePropertyChange]
        public ICommand SaveAsConfigCommand { get; private set; }

        [IgnorePropertyChange]
        public ICommand LoadConfigCommand { get; private set; }

        [IgnorePropertyChange]
        public ICommand SetAllConfigCommand { get; private set; }

        /// <summary>
        /// Keys use the Group_Item form, the same name SetConfig builds from a dotted path such as
        /// "A.ProcessConfig.PurgeVentTime".
        /// </summary>
        private List<string> _configItems = new List<string>()
        {
            "ProcessConfig_PurgeCycleCount",
            "ProcessConfig_PurgePumpPressure",
            "ProcessConfig_PurgePumpStableTime",
            "ProcessConfig_PurgePumpTimeLimit",
            "ProcessConfig_PurgeVentTime",
            "ProcessConfig_PurgeVentTimeLimit",
            "ProcessConfig_PumpValveCloseDelayTime",

            "ProcessConfig_ElectrodeTemperatureAlarmRange",
            "ProcessConfig_ElectrodeTemperatureAlarmTime",
            "ProcessConfig_ElectrodeTemperatureCriticalDefault",

            "System_GasFlowPressureAlarmRange",
            "System_GasFlowPressureAlarmTime",
            "System_RfPowerAlarmRange",
            "System_RfPowerAlarmTime",
            "System_VentTime",
            "System_VentTimeLimit",
            "System_VentDelayTime",
        };

        public ProcessConfigViewModel()
            : base("ProcessConfigViewModel")
        {
            SetConfigCommand = new DelegateCommand<object>(SetConfig);
            SaveAsConfigCommand = new DelegateCommand<object>(SaveAsConfig);
            LoadConfigCommand = new DelegateCommand<object>(LoadConfig);
            SetAllConfigCommand = new DelegateCommand<object>(SetAllConfig);

            ConfigFeedback = new SCValue();
            ConfigSetPoint = new SCValue();

            // Both SCValues get the same key list, so feedback and set point line up key for key
            // when polled by UpdateConfig.
            ConfigFeedback.SetKeys(_configItems);
            ConfigSetPoint.SetKeys(_configItems);
        }

        /// <summary>
        /// Parses param the same way as the hardware screen. Each ';'-separated entry must have
        /// exactly three '.' segments: "A.B.C" sends property C of group B of ConfigSetPoint under
        /// the name "B_C". The first segment is ignored, and malformed entries are logged and
        /// skipped.
        /// </summary>
        private void SetConfig(object param)
        {
            string paramVal = param.ToString();

            string[] Parameters = paramVal.Split(';');
            foreach (string item in Parameters)
            {
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }

                string[] parts = item.Split('.');
                if (parts.Length != 3)
                {
                    LOG.Error("Error SetConfig parameter" + param);
                    continue;
                }

                string name = parts[1] + "_" + parts[2];

                object dataValue = null;

                // The value is sent as the raw property object found by reflection; an entry whose
                // group or item is not found sends nothing.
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
            // Unlike the hardware screen, this re-polls the feedback after sending so it shows the
            // applied values; the set points keep the edits not sent yet.
            ConfigFeedback.Update(Singleton<UiApplication>.Instance.WCF.Query.PollConfig(ConfigFeedback.GetKeys()));
            InvokeAllPropertyChanged();
        }

        private void SaveAsConfig(object param)
        {
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.DefaultExt = ".cfg";
            dialog.Filter = ".cfg|*.*";
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // The default name stamps the local time to the millisecond in yyyyMMdd_HHmmssfff
            // form. The filter is labelled .cfg but its pattern matches all files.
            dialog.FileName = string.Format("process_config_{0}.cfg", DateTime.Now.ToString("yyyyMMdd_HHmmssfff"));
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            XmlDocument xml = new XmlDocument();
            // File layout: Torrozo/ProcessConfigs, with one ProcessConfig element per key holding
            // Name and Value attributes. LoadConfig and GetNodeValue read this same layout.
            xml.LoadXml("<?xml version='1.0' encoding='utf-8'?><Torrozo><ProcessConfigs></ProcessConfigs></Torrozo>");
            // The file stores the applied feedback values, each converted with ToString, not the
            // set points that have not been sent.
            Dictionary<string, object> parameters = ConfigFeedback.GetValue();
            foreach (var pair in parameters)
            {
                CreateNode(xml, pair.Key, pair.Value.ToString());
            }
            // Only the write is guarded; a failure shows the exception message and the method
            // returns.
            try
            {
                xml.Save(dialog.FileName);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Save Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void CreateNode(XmlDocument xmlDoc, string name, string value)
        {
            XmlNode childNode = xmlDoc.CreateElement("ProcessConfig");

            XmlAttribute nodeAttName = xmlDoc.CreateAttribute("Name");
            nodeAttName.Value = name;
            childNode.Attributes.Append(nodeAttName);

            XmlAttribute nodeAttValue = xmlDoc.CreateAttribute("Value");
            nodeAttValue.Value = value;
            childNode.Attributes.Append(nodeAttValue);

            // The path is resolved from the document node, so it finds the ProcessConfigs element
            // under the Torrozo root that SaveAsConfig creates.
            xmlDoc.SelectSingleNode("Torrozo/ProcessConfigs").AppendChild(childNode);
        }

        private void LoadConfig(object param)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.DefaultExt = ".cfg";
            dialog.Filter = ".cfg|*.*";
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            XmlDocument xml = new XmlDocument();
            // With no resolver, external references such as a DTD named in the file are not
            // fetched.
            xml.XmlResolver = null;
            try
            {
                xml.Load(dialog.FileName);
                // Only keys already in ConfigSetPoint are read from the file. Extra entries in the
                // file are ignored, and missing ones keep their current value through
                // GetNodeValue's default.
                Dictionary<string, object> parameters = ConfigSetPoint.GetValue();
                foreach (var pair in parameters)
                {
                    ConfigSetPoint.Update(pair.Key, GetNodeValue(xml, pair.Key, pair.Value.ToString()));
                }
            }
            catch (Exception ex)
            {
                // A load or parse failure shows the message and returns without raising change
                // notification.
                System.Windows.MessageBox.Show(ex.Message, "Open Failed", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Loaded values are only set points; nothing reaches the runtime until SetConfig or
            // SetAllConfig runs.
            InvokeAllPropertyChanged();
        }

        /// <summary>
        /// Looks up the ProcessConfig element whose Name attribute equals configItem and returns
        /// the text of its Value attribute. If no element matches, defaultValue comes back. If
        /// reading throws, for example because the element has no Value attribute, the exception is
        /// logged and defaultValue is returned too.
        /// </summary>
        private string GetNodeValue(XmlDocument xmlDoc, string configItem, string defaultValue)
        {
            try
            {
                XmlNode aitNode = xmlDoc.SelectSingleNode(string.Format("Torrozo/ProcessConfigs/ProcessConfig[@Name='{0}']", configItem));
                if (aitNode != null)
                {
                    return aitNode.Attributes["Value"].InnerText;
                }
            }
            catch (Exception ex)
            {
                LOG.Write(ex);
            }
            return defaultValue;
        }

        /// <summary>
        /// Sends every set point as a string, with one SetSystemConfig call per key, then re-polls
        /// both SCValues; that re-poll replaces the set points with what the runtime now reports.
        /// </summary>
        private void SetAllConfig(object param)
        {
            Dictionary<string, object> parameters = ConfigSetPoint.GetValue();
            foreach (var pair in parameters)
            {
                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SetSystemConfig.ToString(), new object[]
                {                                  
                    pair.Key, pair.Value.ToString()
                });
            }

            UpdateConfig();
        }

        /// <summary>
        /// Refreshes both SCValues from the runtime with their own keys and raises change
        /// notification for every property, discarding edits in ConfigSetPoint that were not sent.
        /// </summary>
        public void UpdateConfig()
        {
            ConfigFeedback.Update(Singleton<UiApplication>.Instance.WCF.Query.PollConfig(ConfigFeedback.GetKeys()));
            ConfigSetPoint.Update(Singleton<UiApplication>.Instance.WCF.Query.PollConfig(ConfigSetPoint.GetKeys()));

            InvokeAllPropertyChanged();
        }
    }
}
