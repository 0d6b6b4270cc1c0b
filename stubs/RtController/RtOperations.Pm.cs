// Stand-in for the tool's runtime controller (RT): the process module operations of PM Overview.
using System;
using System.Globalization;
using System.Linq;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Hestia.Common;
using Torrozo.Platform;

namespace RtController
{
    /// <summary>
    /// The PM operations: each sets the chamber's state of its name and the devices it moves.
    /// </summary>
    public partial class RtOperations
    {
        /// <summary>
        /// Recipe name, lot barcode: the chamber reports the recipe as running.
        /// </summary>
        public void START_RECIPE(object[] args)
        {
            lock (_state.Locker)
            {
                _state.Data["System.SelectedPMRecipeName"] = Convert.ToString(args[0]);
                _state.Data[PmStatusKey] = (int)PMState.STEP_RUNNING;
                _state.Data["System.RecipeStepNo"] = 1;
                CountRecipeRun();
            }
            RecordRecipeRun(Convert.ToString(args[0]));
        }

        public void SKIP_TO_NEXT_STEP(object[] args)
        {
            lock (_state.Locker)
            {
                _state.Data["System.RecipeStepNo"] = (int)_state.Data["System.RecipeStepNo"] + 1;
            }
        }

        public void STOP_RECIPE(object[] args)
        {
            SetPmIdle();
        }

        public void ABORT(object[] args)
        {
            SetPmIdle();
        }

        /// <summary>
        /// The recipe-alarm dialog's abort: as ABORT.
        /// </summary>
        public void RecipeAbort(object[] args)
        {
            SetPmIdle();
        }

        /// <summary>
        /// The chamber is idle: every valve closed, the pump and the RF off.
        /// </summary>
        private void SetPmIdle()
        {
            lock (_state.Locker)
            {
                _state.Data[PmStatusKey] = (int)PMState.IDLE;
                foreach (var valve in _state.Data.Values.OfType<AITValveData>())
                    valve.IsOpen = valve.SetPoint = false;
                ((AITPumpData)_state.Data["Device.System.ChamberPump"]).IsRunning = false;
                ((AITRfData)_state.Data["Device.System.Rf"]).IsRfOn = false;
            }
        }

        /// <summary>
        /// The chamber goes into the state with the named valves open.
        /// </summary>
        private void SetPmState(PMState state, params string[] valves)
        {
            lock (_state.Locker)
            {
                _state.Data[PmStatusKey] = (int)state;
                foreach (var name in valves)
                {
                    var valve = (AITValveData)_state.Data["Device.System." + name];
                    valve.IsOpen = valve.SetPoint = true;
                }
            }
        }

        public void PUMP(object[] args)
        {
            lock (_state.Locker)
            {
                SetPmState(PMState.PUMPING, "ChamberPumpValve");
                ((AITPumpData)_state.Data["Device.System.ChamberPump"]).IsRunning = true;
            }
        }

        public void VENT(object[] args)
        {
            SetPmState(PMState.VENTING, "VentValve");
        }

        public void CYCLE_PURGE(object[] args)
        {
            SetPmState(PMState.CYCLE_PURGE, "ChamberPurgeValve");
        }

        /// <summary>
        /// The valves of the gas lines whose MFC has a set point open.
        /// </summary>
        public void GAS_FLOW(object[] args)
        {
            lock (_state.Locker)
            {
                SetPmState(PMState.GAS_FLOW, Enumerable.Range(1, 4).Where(i => ((AITMfcData)_state.Data["Device.System.GP" + i + "FlowController"]).SetPoint > 0)
                    .Select(i => "GP" + i + "Valve").ToArray());
            }
        }

        /// <summary>
        /// End condition, RF time, electrode and critical temperature: the RF is on.
        /// </summary>
        public void MDO_POWER_ON_RF(object[] args)
        {
            lock (_state.Locker)
            {
                SetPmState(PMState.RF_ON);
                ((AITRfData)_state.Data["Device.System.Rf"]).IsRfOn = true;
            }
        }

        /// <summary>
        /// Takes the pump set points written by OPERATION_MODULE_INIT_DATA: the chamber is ready to pump.
        /// </summary>
        public void LOAD_CONFIG(object[] args)
        {
            SetSystemData("System.IsPumpingOkForProcess", true);
        }

        /// <summary>
        /// Config key, value: written to the config.
        /// </summary>
        public void OPERATION_MODULE_INIT_DATA(object[] args)
        {
            _state.SetConfig(Convert.ToString(args[0]), args[1]);
        }

        /// <summary>
        /// The flow set points of gas lines 1 to 5, to the MFCs the stand-in has and to the monitor
        /// data; with a set point above 0 the gas is ready to flow.
        /// </summary>
        public void SET_FLOW(object[] args)
        {
            lock (_state.Locker)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    object mfc;
                    double setPoint = ToDouble(args[i]);
                    if (_state.Data.TryGetValue("Device.System.GP" + (i + 1) + "FlowController", out mfc) && mfc is AITMfcData)
                        ((AITMfcData)mfc).SetPoint = setPoint;
                    _state.Data["System.IoMfc.MfcGas" + (i + 1) + ".SetPoint"] = setPoint;
                    if (setPoint > 0)
                        _state.Data["System.IsGasFlowingOkForProcess"] = true;
                }
            }
        }

        /// <summary>
        /// Device name, operation, values: the lid moves at once; the RF generator takes its switch,
        /// modes and set points.
        /// </summary>
        public void DEVICE_OPERATION(object[] args)
        {
            lock (_state.Locker)
            {
                object device;
                _state.Data.TryGetValue("Device.System." + args[0], out device);
                string operation = Convert.ToString(args[1]);

                var lid = device as AITLidData;
                if (lid != null)
                {
                    lid.IsOpen = operation == AITLidOperation.OpenLid.ToString();
                    lid.IsClose = operation == AITLidOperation.CloseLid.ToString();
                }

                var rf = device as AITRfData;
                AITRfOperation rfOperation;
                if (rf == null || !Enum.TryParse(operation, out rfOperation))
                    return;
                switch (rfOperation)
                {
                    case AITRfOperation.SwitchOutput:
                        rf.IsRfOn = bool.Parse(Convert.ToString(args[2]));
                        break;
                    case AITRfOperation.SET_MODE_CONTINUOUS_OR_PULSING:
                        rf.WorkMode = Convert.ToString(args[2]) == "CONTINUOUS" ? 1 : 0;
                        rf.TextWorkMode = rf.WorkMode == 1 ? "Continuous" : "Pulsing";
                        break;
                    case AITRfOperation.SET_CONTINUOUS_POWER:
                        rf.PowerSetPoint = ToDouble(args[2]);
                        break;
                    case AITRfOperation.SET_PULSING:
                        rf.PowerSetPoint = ToDouble(args[2]);
                        rf.FrequencySetPoint = ToDouble(args[3]);
                        rf.DutySetPoint = ToDouble(args[4]);
                        break;
                    case AITRfOperation.SET_MATCH_MODE_PROCESS:
                        rf.TritonMatchProcessModeDisplay = (RfMatchModeProcess)Convert.ToInt32(args[2]) == RfMatchModeProcess.PRESET ? "Preset" : "Hold";
                        break;
                    case AITRfOperation.SET_MATCH_POSITION_C1:
                        rf.MatchPositionC1SetPoint = ToDouble(args[2]);
                        break;
                    case AITRfOperation.SET_MATCH_POSITION_C2:
                        rf.MatchPositionC2SetPoint = ToDouble(args[2]);
                        break;
                }
            }
        }

        private static double ToDouble(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
