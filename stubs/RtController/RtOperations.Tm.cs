// Stand-in for the tool's runtime controller (RT): the transfer module (TM) operations.
using System;
using System.Collections.Generic;
using System.Globalization;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Hestia.Common;

namespace RtController
{
    /// <summary>
    /// The TM operations that carry a value. StopTMLineLoadSubstrate, the slot set points and the
    /// platform reset are only recorded.
    /// </summary>
    public partial class RtOperations
    {
        private const string PlatformKey = "Device.Platform.platform";

        /// <summary>
        /// The platform output that each TM_OPERATION handshake switches.
        /// </summary>
        private static readonly Dictionary<string, string> PlatformOutputs = new Dictionary<string, string>
        {
            { "INIT", "DO_TM_Init" },
            { "ASK_FEEDING_FINISH", "DO_ask__feeding_" },
            { "CHAMBER_OPEN", "DO_chamber_opened" },
            { "CHAMBER_CLOSE", "DO_chamber_closed" },
            { "REQ_AUTO_MODE", "DO_TM_Ask_auto_model" },
            { "REQ_MANUAL_MODE", "DO_TM_Ask_manual_model" },
            { "REQ_AUTOMATIC_START", "DO_TM_Ask__auto_start" },
            { "REQ_AUTOMATIC_STOP", "DO_TM_Ask__auto_stop" },
            { "CONFIRM_MATERIAL_CLEARED", "DO_Confirm_material_has_been_cleared" },
        };

        /// <summary>
        /// The TM state (Platform.TM_STATE) that a handshake, when it is set, moves the TM to.
        /// </summary>
        private static readonly Dictionary<string, TransferState> RequestStates = new Dictionary<string, TransferState>
        {
            { "INIT", TransferState.INIT },
            { "REQ_AUTO_MODE", TransferState.AUTOMODE },
            { "REQ_MANUAL_MODE", TransferState.IDLE },
            { "REQ_AUTOMATIC_START", TransferState.AUTOONGOING },
            { "REQ_AUTOMATIC_STOP", TransferState.AUTOMODE },
            { "CONFIRM_MATERIAL_CLEARED", TransferState.MATERIAL_CLEARED },
        };

        /// <summary>
        /// The data of each roll-mode trigger's rolling flag.
        /// </summary>
        private static readonly Dictionary<string, string> RollingKeys = new Dictionary<string, string>
        {
            { "TrigRailInRollMode", "System.IS_RAILIN_ROLLING" },
            { "TrigRailOutRollMode", "System.IS_RAILOUT_ROLLING" },
        };

        /// <summary>
        /// (whole magazine config): the config with a new current magazine type.
        /// </summary>
        public void UpdateMagazineConfig(object[] args)
        {
            lock (_state.Locker)
            {
                _state.MagazineXml = (string)args[0];
            }
        }

        /// <summary>
        /// (recipe name): the TM recipe now selected.
        /// </summary>
        public void UpdateTMRecipe(object[] args)
        {
            lock (_state.Locker)
            {
                _state.Data["System.SelectedTMRecipeName"] = (string)args[0];
            }
        }

        /// <summary>
        /// Every rail module of the scheduler is initialised.
        /// </summary>
        public void InitAllTMRailModules(object[] args)
        {
            foreach (var unit in new[] { "LoadStationIn", "RailIn", "PMTransfer", "RailOut", "LoadStationOut" })
                SetSystemData("System." + unit + "State", (int)SchedulerUnitState.Init);
        }

        /// <summary>
        /// ("platform", handshake, "true"|"false") switches the platform output of the handshake, and
        /// a request set moves the TM state; ("platform", SET_POINT, whole magazine config, recipe id)
        /// takes the uploaded config and selects the recipe's magazine type.
        /// </summary>
        public void TM_OPERATION(object[] args)
        {
            string operation = (string)args[1];
            string output;
            TransferState state;
            lock (_state.Locker)
            {
                if (PlatformOutputs.TryGetValue(operation, out output))
                {
                    bool value = bool.Parse((string)args[2]);
                    typeof(AITTransferPlatformData).GetProperty(output).SetValue(_state.Data[PlatformKey], value, null);
                    if (value && RequestStates.TryGetValue(operation, out state))
                        _state.Data["Platform.TM_STATE"] = (int)state;
                }
                else if (operation == AITTransferPlatformOperation.SET_POINT.ToString())
                {
                    _state.MagazineXml = (string)args[2];
                    SelectMagazineType("Id", (string)args[3]);
                }
            }
        }

        /// <summary>
        /// (device, operation, values...) on the device of that name under Device.Platform and under
        /// Device.System, where the screens show it.
        /// </summary>
        public void DeviceOp(object[] args)
        {
            lock (_state.Locker)
            {
                foreach (var module in new[] { "Device.Platform.", "Device.System." })
                {
                    object device;
                    if (_state.Data.TryGetValue(module + args[0], out device))
                        OperateDevice(device, args);
                }
            }
        }

        /// <summary>
        /// TrigOn and TrigOff switch a trigger and the rolling flag it drives; a cylinder is at the end
        /// it moves to at once; a servo motor takes its servo and brake switches, jogs and moves, a
        /// move to a position (the last value) being there at once.
        /// </summary>
        private void OperateDevice(object device, object[] args)
        {
            string operation = (string)args[1];
            string rolling;
            var trig = device as AITTrigData;
            if (trig != null)
            {
                trig.Status = operation == AITTRIGOperation.TrigOn.ToString();
                if (RollingKeys.TryGetValue((string)args[0], out rolling))
                    _state.Data[rolling] = trig.Status;
            }

            var cylinder = device as AITCylinderData;
            if (cylinder != null && (operation == "MoveUp" || operation == "MoveDown"))
            {
                cylinder.UpPositionFeedback = operation == "MoveUp";
                cylinder.DownPositionFeedback = operation == "MoveDown";
            }
            else if (cylinder != null && (operation == "MoveLeft" || operation == "MoveRight"))
            {
                cylinder.LeftPositionFeedback = operation == "MoveLeft";
                cylinder.RightPositionFeedback = operation == "MoveRight";
            }

            var motor = device as AITServoMotorData;
            if (motor == null)
                return;
            switch (operation)
            {
                case "SetServoOn":
                case "SetServoOff":
                    motor.IsServoOn = operation == "SetServoOn";
                    break;
                case "SetBrakeRelayOn":
                case "SetBrakeRelayOff":
                    motor.IsBrakeRelayOn = operation == "SetBrakeRelayOn";
                    break;
                case "Home":
                    MoveMotor(motor, 0);
                    break;
                case "MoveTo":
                    MoveMotor(motor, Convert.ToDouble(args[args.Length - 1], CultureInfo.InvariantCulture));
                    break;
                case "MoveUp":
                case "MoveUpStop":
                    motor.IsMoveUp = operation == "MoveUp";
                    break;
                case "MoveDown":
                case "MoveDownStop":
                    motor.IsMoveDown = operation == "MoveDown";
                    break;
                case "MoveLeft":
                case "MoveLeftStop":
                    motor.IsMoveLeft = operation == "MoveLeft";
                    break;
                case "MoveRight":
                case "MoveRightStop":
                    motor.IsMoveRight = operation == "MoveRight";
                    break;
                case "Stop":
                    motor.IsMoveUp = motor.IsMoveDown = motor.IsMoveLeft = motor.IsMoveRight = false;
                    break;
            }
        }

        /// <summary>
        /// The motor is at the position at once; its pulse count is the position, rounded.
        /// </summary>
        private static void MoveMotor(AITServoMotorData motor, double position)
        {
            motor.PositionFeedback = position;
            motor.PulseFeedback = (int)Math.Round(position);
        }
    }
}
