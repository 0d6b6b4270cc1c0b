/*
 * Exposes the transfer mechanism's servo motors and cylinders as properties tagged with
 * Subscription attributes, each naming a HestiaDevice and the system device module. Two commands
 * forward operations to the service: one sends a device operation with an argument array, the
 * other sends a single named operation. Configuration values are loaded once at construction and
 * refreshed again each time the pre-update hook runs.
 */
using Torrozo.Jet.UI;
using Torrozo.Core.Util;
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.Common;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Torrozo.Core.UI.ControlDataContext;
using Torrozo.Core.Common.DeviceData;

namespace Torrozo.Hestia.UI.ViewModel
{
    class TransferViewModel : UIViewModelBase
    {
        public ICommand DeviceOperationCommand { get; private set; }

        /// <summary>
        /// Each Subscription pairs a device name with SystemDeviceModule ("Device.System"), and the
        /// property type (servo motor or cylinder data) sets the shape of the data it holds.
        /// </summary>
        [Subscription(HestiaDevice.PushBarIn, SystemDeviceModule)]
        public AITServoMotorData MotorPushBarIn { get; set; }

        [Subscription(HestiaDevice.LoadStationIn, SystemDeviceModule)]
        public AITServoMotorData MotorLoadStationIn { get; set; }

        [Subscription(HestiaDevice.PushBarChamber, SystemDeviceModule)]
        public AITServoMotorData MotorPushBarChamber { get; set; }

        [Subscription(HestiaDevice.LoadStationOut, SystemDeviceModule)]
        public AITServoMotorData MotorLoadStationOut { get; set; }

        [Subscription(HestiaDevice.RailInUpDown, SystemDeviceModule)]
        public AITCylinderData RailInUpDown { get; set; }

        [Subscription(HestiaDevice.RailInLeftRight, SystemDeviceModule)]
        public AITCylinderData RailInLeftRight { get; set; }

        [Subscription(HestiaDevice.RailOutUpDown, SystemDeviceModule)]
        public AITCylinderData RailOutUpDown { get; set; }

        [Subscription(HestiaDevice.RailOutLeftRight, SystemDeviceModule)]
        public AITCylinderData RailOutLeftRight { get; set; }

        [Subscription(HestiaDevice.PushBarChamberUpDown, SystemDeviceModule)]
        public AITCylinderData PushBarChamberUpDown { get; set; }

        [Subscription(HestiaDevice.PushBarOutUpDown, SystemDeviceModule)]
        public AITCylinderData PushBarOutUpDown { get; set; }

        [Subscription(HestiaDevice.PushBarOutLeftRight, SystemDeviceModule)]
        public AITCylinderData PushBarOutLeftRight { get; set; }

        public TransferViewModel() : base("TransferViewModel")
        {
            this.DeviceOperationCommand = new DelegateCommand<object>(this.DeviceOperation);
            // Replaces the base InvokeCommand with this class's Invoke, which accepts only a
            // single operation name.
            InvokeCommand = new DelegateCommand<object>(Invoke);
            // Loads every configuration value into SCLocal once; later refreshes go through
            // UpdateAllConfig.
            SCLocal.RetrieveAll();
        }

        protected override void InvokeBeforeUpdateProperty(System.Collections.Generic.Dictionary<string, object> data)
        {
            // Refreshes SCLocal from the service each time this hook runs with incoming data.
            UpdateAllConfig();
            Application.Current.Dispatcher.Invoke(() =>
            {

            });
        }

        private void DeviceOperation(object param)
        {
            // param must be an object array, or the cast throws InvalidCastException; Debug.Assert
            // checks for at least two entries only in debug builds. The whole array follows the
            // Device operation name.
            var d = (object[])param;
            Debug.Assert(d.Length >= 2);
            UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.Device.ToString(), d);
        }

        private void Invoke(object param)
        {
            // The text is split on commas and sent only when there is exactly one token, e.g.
            // "Home"; "A,B" sends nothing, and a null param throws NullReferenceException.
            var args = param.ToString().Split(',');
            if (args.Length == 1)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(args[0]);
            }
        }
    }
}
