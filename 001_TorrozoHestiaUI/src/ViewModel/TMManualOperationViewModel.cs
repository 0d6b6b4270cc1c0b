/*
 * Backs the TM manual-operation screen. It exposes rail cylinders, rail and load-station sensors,
 * the magazine state of each station, rail roll-motor triggers and scheduler substrate flags, and
 * each property carries the [Subscription] key and group it mirrors. Read-only properties derived
 * from these values drive button enabling and sensor visibility. Prebuilt parameter arrays carry
 * device and operation names to command handlers: the roll start/stop arrays fit the base
 * DeviceOperation handler, and the clear-error arrays fit ClearError here. Magazine-type and
 * recipe changes go through base-class methods, which send the chosen value as an RtOperation over
 * WCF.
 */
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.Views.Control;
using Torrozo.Jet.UI;
using System.Collections.Generic;
using System.Windows.Input;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.Equipment.MagazineDefine;

namespace Torrozo.Hestia.UI.ViewModel
{
    class TMManualOperationViewModel : TMViewModelBase
    {
        public ICommand UpdateMagazineTypeCommand { get; private set; }
        public ICommand UpdateRecipeCommand { get; private set; }
        public ICommand ClearErrorCommand { get; set; }

        /// <summary>
        /// Each getter builds a new two-element array: a trigger device name, then TrigOn or
        /// TrigOff. This device-then-operation shape is what the base DeviceOperation handler
        /// forwards as a DeviceOp call. The rail-in and rail-out pairs differ only in the trigger
        /// device.
        /// </summary>
        public object[] RollRailInCommandParameter { get { return new object[] { HestiaDevice.TrigRailInRollMode.ToString(), AITTRIGOperation.TrigOn.ToString() }; } }
        public object[] StopRollRailInCommandParameter { get { return new object[] { HestiaDevice.TrigRailInRollMode.ToString(), AITTRIGOperation.TrigOff.ToString() }; } }
        public object[] RollRailOutCommandParameter { get { return new object[] { HestiaDevice.TrigRailOutRollMode.ToString(), AITTRIGOperation.TrigOn.ToString() }; } }
        public object[] StopRollRailOutCommandParameter { get { return new object[] { HestiaDevice.TrigRailOutRollMode.ToString(), AITTRIGOperation.TrigOff.ToString() }; } }
        /// <summary>
        /// Each clear-error array holds the operation, the module and one station's scheduler
        /// substrate flags, in the order ClearError unpacks them (indexes 0, 1, 2). The getter runs
        /// on every read, so the bool[] is whatever the matching Scheduler…Substrate subscription
        /// held at that moment. All of them use StopTMLineLoadSubstrate; only the PM variant names
        /// ModuleName.PM, and the rest name ModuleName.TM.
        /// </summary>
        public object[] ClearErrorLoadStationInCommandParameter { get { return new object[] { RtOperation.StopTMLineLoadSubstrate, ModuleName.TM, SchedulerLoadStationInSubstrate }; } }
        public object[] ClearErrorRailInCommandParameter { get { return new object[] { RtOperation.StopTMLineLoadSubstrate, ModuleName.TM, SchedulerRailInSubstrate }; } }
        public object[] ClearErrorPmCommandParameter { get { return new object[] { RtOperation.StopTMLineLoadSubstrate, ModuleName.PM, SchedulerPmSubstrate }; } }
        public object[] ClearErrorRailOutCommandParameter { get { return new object[] { RtOperation.StopTMLineLoadSubstrate, ModuleName.TM, SchedulerRailOutSubstrate }; } }
        public object[] ClearErrorLoadStationOutCommandParameter { get { return new object[] { RtOperation.StopTMLineLoadSubstrate, ModuleName.TM, SchedulerLoadStationOutSubstrate }; } }
        /// <summary>
        /// The cylinder states come from the "Device.Platform" group, while the sensors below come
        /// from "Device.System".
        /// </summary>
        [Subscription(HestiaDevice.RailInUpDown, "Device.Platform")]
        public AITCylinderData RailInUpDown { get; set; }

        [Subscription(HestiaDevice.RailInLeftRight, "Device.Platform")]
        public AITCylinderData RailInLeftRight { get; set; }

        [Subscription(HestiaDevice.RailOutUpDown, "Device.Platform")]
        public AITCylinderData RailOutUpDown { get; set; }

        [Subscription(HestiaDevice.RailOutLeftRight, "Device.Platform")]
        public AITCylinderData RailOutLeftRight { get; set; }

        [Subscription(HestiaDevice.PushBarChamberUpDown, "Device.Platform")]
        public AITCylinderData PushBarChamberUpDown { get; set; }

        [Subscription(HestiaDevice.PushBarOutUpDown, "Device.Platform")]
        public AITCylinderData PushBarOutUpDown { get; set; }

        [Subscription(HestiaDevice.PushBarOutLeftRight, "Device.Platform")]
        public AITCylinderData PushBarOutLeftRight { get; set; }

        /// <summary>
        /// Rail-in sensors come in left/right pairs numbered 4 down to 1; only the position-1 pair
        /// has a visibility flag further down.
        /// </summary>
        [Subscription(HestiaDevice.SensorRailInLeft4, "Device.System")]
        public AITSensorData SensorRailInLeft4 { get; set; }

        [Subscription(HestiaDevice.SensorRailInRight4, "Device.System")]
        public AITSensorData SensorRailInRight4 { get; set; }

        [Subscription(HestiaDevice.SensorRailInLeft3, "Device.System")]
        public AITSensorData SensorRailInLeft3 { get; set; }

        [Subscription(HestiaDevice.SensorRailInRight3, "Device.System")]
        public AITSensorData SensorRailInRight3 { get; set; }

        [Subscription(HestiaDevice.SensorRailInLeft2, "Device.System")]
        public AITSensorData SensorRailInLeft2 { get; set; }

        [Subscription(HestiaDevice.SensorRailInRight2, "Device.System")]
        public AITSensorData SensorRailInRight2 { get; set; }

        [Subscription(HestiaDevice.SensorRailInLeft1, "Device.System")]
        public AITSensorData SensorRailInLeft1 { get; set; }

        [Subscription(HestiaDevice.SensorRailInRight1, "Device.System")]
        public AITSensorData SensorRailInRight1 { get; set; }

        [Subscription(HestiaDevice.SensorLoadStationInMagazine4, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine4 { get; set; }

        [Subscription(HestiaDevice.SensorLoadStationInMagazine3, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine3 { get; set; }

        [Subscription(HestiaDevice.SensorLoadStationInMagazine2, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine2 { get; set; }

        [Subscription(HestiaDevice.SensorLoadStationInMagazine1, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine1 { get; set; }

        /// <summary>
        /// Each rail-out position has three sensors (left, stop, right), again numbered 4 down to
        /// 1.
        /// </summary>
        [Subscription(HestiaDevice.SensorRailOutLeft4, "Device.System")]
        public AITSensorData SensorRailOutLeft4 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutStop4, "Device.System")]
        public AITSensorData SensorRailOutStop4 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutRight4, "Device.System")]
        public AITSensorData SensorRailOutRight4 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutLeft3, "Device.System")]
        public AITSensorData SensorRailOutLeft3 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutStop3, "Device.System")]
        public AITSensorData SensorRailOutStop3 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutRight3, "Device.System")]
        public AITSensorData SensorRailOutRight3 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutLeft2, "Device.System")]
        public AITSensorData SensorRailOutLeft2 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutStop2, "Device.System")]
        public AITSensorData SensorRailOutStop2 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutRight2, "Device.System")]
        public AITSensorData SensorRailOutRight2 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutLeft1, "Device.System")]
        public AITSensorData SensorRailOutLeft1 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutStop1, "Device.System")]
        public AITSensorData SensorRailOutStop1 { get; set; }

        [Subscription(HestiaDevice.SensorRailOutRight1, "Device.System")]
        public AITSensorData SensorRailOutRight1 { get; set; }

        [Subscription(HestiaDevice.SensorLoadStationOutMagazine4, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine4 { get; set; }

        [Subscription(HestiaDevice.SensorLoadStationOutMagazine3, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine3 { get; set; }

        [Subscription(HestiaDevice.SensorLoadStationOutMagazine2, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine2 { get; set; }

        [Subscription(HestiaDevice.SensorLoadStationOutMagazine1, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine1 { get; set; }

        /// <summary>
        /// Magazine state for each of the five stations. These, and the other "System" items, are
        /// state data rather than devices.
        /// </summary>
        [Subscription(StateData.LOAD_STATION_IN_MAGAZINE, "System")]
        public Magazine LoadStationInMagazine { get; set; }

        [Subscription(StateData.RAILIN_MAGAZINE, "System")]
        public Magazine RailInMagazine { get; set; }

        [Subscription(StateData.PM_MAGAZINE, "System")]
        public Magazine PMMagazine { get; set; }

        [Subscription(StateData.RAILOUT_MAGAZINE, "System")]
        public Magazine RailOutMagazine { get; set; }

        [Subscription(StateData.LOAD_STATION_OUT_MAGAZINE, "System")]
        public Magazine LoadStationOutMagazine { get; set; }

        [Subscription(StateData.IS_RAILIN_ROLLING, "System")]
        public bool IsRailInRolling { get; set; }

        [Subscription(StateData.IS_RAILOUT_ROLLING, "System")]
        public bool IsRailOutRolling { get; set; }

        /// <summary>
        /// The Status of these roll-motor triggers drives the roll and stop button flags below.
        /// </summary>
        [Subscription(HestiaDevice.TrigRailInRollMode, "Device.System")]
        public AITTrigData TrigMotorRailIn { get; set; }

        [Subscription(HestiaDevice.TrigRailOutRollMode, "Device.System")]
        public AITTrigData TrigMotorRailOut { get; set; }

        [Subscription(StateData.LOAD_STATION_IN_POSITION, "System")]
        public string LoadStationInPosition { get; set; }

        [Subscription(StateData.PUSH_BAR_IN_POSITION, "System")]
        public string PushBarInPosition { get; set; }

        [Subscription(StateData.PUSH_BAR_CHAMBER_POSITION, "System")]
        public string PushBarChamberPosition { get; set; }

        [Subscription(StateData.LOAD_STATION_OUT_POSITION, "System")]
        public string LoadStationOutPosition { get; set; }

        /// <summary>
        /// The clear-error parameter arrays above pass these per-station flags to ClearErrorDialog.
        /// </summary>
        [Subscription(StateData.SCHEDULER_LOAD_STATION_IN_SUBSTRATE, "System")]
        public bool[] SchedulerLoadStationInSubstrate { get; set; }

        [Subscription(StateData.SCHEDULER_RAILIN_SUBSTRATE, "System")]
        public bool[] SchedulerRailInSubstrate { get; set; }

        [Subscription(StateData.SCHEDULER_PM_SUBSTRATE, "System")]
        public bool[] SchedulerPmSubstrate { get; set; }

        [Subscription(StateData.SCHEDULER_RAILOUT_SUBSTRATE, "System")]
        public bool[] SchedulerRailOutSubstrate { get; set; }

        [Subscription(StateData.SCHEDULER_LOAD_STATION_OUT_SUBSTRATE, "System")]
        public bool[] SchedulerLoadStationOutSubstrate { get; set; }

        /// <summary>
        /// The backing field starts with an AITLidData instance, so IsLidOpen can read IsOpen
        /// before the first value is assigned.
        /// </summary>
        [Subscription(HestiaDevice.LidMaintenance, "Device.System")]
        public AITLidData ChamberDoorLid { get { return _chamberDoorLid; } set { _chamberDoorLid = value; } }
        private AITLidData _chamberDoorLid = new AITLidData();

        public bool IsLidOpen { get { return ChamberDoorLid.IsOpen; } }

        /// <summary>
        /// With no trigger data, both roll and stop are disabled. Otherwise exactly one is enabled:
        /// Status false allows roll, Status true allows stop.
        /// </summary>
        public bool EnableButtonRollRailIn { get { return TrigMotorRailIn != null && !TrigMotorRailIn.Status; } }
        public bool EnableButtonStopRollRailIn { get { return TrigMotorRailIn != null && TrigMotorRailIn.Status; } }

        public bool EnableButtonRollRailOut { get { return TrigMotorRailOut != null && !TrigMotorRailOut.Status; } }
        public bool EnableButtonStopRollRailOut { get { return TrigMotorRailOut != null && TrigMotorRailOut.Status; } }

        /// <summary>
        /// Reads the "System_IsAtmCycleMode" value that the constructor registers with SCLocal;
        /// recipe selection is disabled while that mode is on.
        /// </summary>
        public bool EnableSelectRecipe { get { return !SCLocal.System.IsAtmCycleMode; } }
        /// <summary>
        /// Each flag is true only once the matching sensor object is non-null, and only the
        /// position-1 sensors have such flags.
        /// </summary>
        public bool IsSensorRailOutLeft1Visible { get { if (SensorRailOutLeft1 != null) return true; return false; } }
        public bool IsSensorRailInLeft1Visible { get { if (SensorRailInLeft1 != null) return true; return false; } }
        public bool IsSensorRailInRight1Visible { get { if (SensorRailInRight1 != null) return true; return false; } }
        public bool IsSensorLoadStationInMagazine1Visible { get { if (SensorLoadStationInMagazine1 != null) return true; return false; } }
        public bool IsSensorRailOutStop1Visible { get { if (SensorRailOutStop1 != null) return true; return false; } }
        public bool IsSensorRailOutRight1Visible { get { if (SensorRailOutRight1 != null) return true; return false; } }
        public bool IsSensorLoadStationOutMagazine1Visible { get { if (SensorLoadStationOutMagazine1 != null) return true; return false; } }

        public TMManualOperationViewModel()
            : base("TMManualOperationViewModel")
        {
            UpdateMagazineTypeCommand = new DelegateCommand<object>(UpdateMagazineType);
            // The command calls the private UpdateRecipe(object) below, not the base class's
            // public UpdateRecipe(string), which reloads the recipe list.
            UpdateRecipeCommand = new DelegateCommand<object>(UpdateRecipe);
            ClearErrorCommand = new DelegateCommand<object>(ClearError);
            SCLocal.AddKey("System_IsAtmCycleMode");
        }

        /// <summary>
        /// Applies the current MagazineTypeSelection rather than the command parameter.
        /// UpdateCurrentMagazine re-reads the magazine config, marks this Id as current and sends
        /// the whole config back.
        /// </summary>
        private void UpdateMagazineType(object param)
        {
            UpdateCurrentMagazine(MagazineTypeSelection.Id);
        }

        private void UpdateRecipe(object param)
        {
            // UpdateCurrentRecipe drops an empty or null RecipeSelection without making any call.
            UpdateCurrentRecipe(RecipeSelection);
        }

        protected override void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// param must be an object[] laid out like the ClearError…CommandParameter arrays:
        /// operation, module, then the bool[] substrate flags.
        /// </summary>
        private void ClearError(object param)
        {
            object[] values = (object[])param;
            ClearErrorDialog clearErrorDialog = new ClearErrorDialog((bool[])values[2]);
            // Cancelling the dialog stops here with no operation sent. Otherwise the operation
            // goes out with the module and the dialog's IsLineSubstrateExist result as arguments.
            if (clearErrorDialog.ShowDialog() == false) return;

            UiApplication.Instance.WCF.Invoker.DoOperation(values[0].ToString(), values[1], clearErrorDialog.IsLineSubstrateExist);
        }
    }
}
