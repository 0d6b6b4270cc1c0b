/*
 * Sends selected configuration set points to the runtime: the command parameter lists entries
 * separated by ';', and each entry is resolved by reflection against ConfigSetPoint and pushed on
 * its own as a TMUpdateConfig operation.
 */
using System;
using Torrozo.Core.RT.Log;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Jet.UI;
using System.Windows.Input;

namespace Torrozo.Hestia.UI.ViewModel
{
    internal class TMParameterConfigViewModel : TMViewModelBase
    {

        public ICommand SetParameterConfigCommand { get; private set; }
        public TMParameterConfigViewModel()
            : base("TMParameterConfigViewModel")
        {
            SetParameterConfigCommand = new DelegateCommand<object>(this.PerformSetParameterConfigCommand);
        }

        private void PerformSetParameterConfigCommand(object param)
        {
            string tmparam = param.ToString();
            string[] infos = tmparam.Split(';');
            foreach (var info in infos)
            {
                if (string.IsNullOrEmpty(info))
                {
                    continue;
                }
                // Each entry needs exactly three dot-separated parts, e.g. "A.Group.Item"; other
                // counts are logged and skipped, and the first part is not used.
                string[] paths = info.Split('.');
                if (paths.Length != 3)
                {
                    LOG.Error(@"Error SetConfig parameter" + param);
                    continue;
                }
                // The runtime key joins the last two parts, giving "Group_Item" for that example.
                string name = paths[1] + "_" + paths[2];
                object value = null;
                // Property names come from SCValue but values are read from ConfigSetPoint, so
                // that object must be an SCValue; when no group or item matches, nothing is sent
                // and nothing is logged.
                System.Reflection.PropertyInfo[] pi = typeof(Torrozo.Core.RT.SCCore.SCValue).GetProperties();
                foreach (var p in pi)
                {
                    if (p.Name == paths[1])
                    {
                        object temp = p.GetValue(ConfigSetPoint, null);
                        System.Reflection.PropertyInfo[] pis = temp.GetType().GetProperties();
                        foreach (var p1 in pis)
                        {
                            if (p1.Name == paths[2])
                            {
                                value = p1.GetValue(temp, null);
                                UiApplication.Instance.WCF.InvokeService_DoOperation(Torrozo.Hestia.Common.RtOperation.TMUpdateConfig.ToString(), name, value);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }
    }
}
