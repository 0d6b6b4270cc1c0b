// Stand-in for the tool's runtime controller (RT): the process module operations of PM Overview.
using System;
using System.Globalization;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Hestia.Common;
using Torrozo.Platform;

namespace RtController
{
    /// <summary>
    /// The PM operations that carry a value write it into the state; the others are only recorded.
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
            }
            RecordRecipeRun(Convert.ToString(args[0]));
        }

        public void STOP_RECIPE(object[] args)
        {
            SetPmIdle();
        }

        public void ABORT(object[] args)
        {
            SetPmIdle();
        }

        private void SetPmIdle()
        {
            lock (_state.Locker)
            {
                _state.Data[PmStatusKey] = (int)PMState.IDLE;
            }
        }

        /// <summary>
        /// Config key, value: written to the config.
        /// </summary>
        public void OPERATION_MODULE_INIT_DATA(object[] args)
        {
            _state.SetConfig(Convert.ToString(args[0]), args[1]);
        }

        /// <summary>
        /// The flow set points of gas lines 1 to 5, to the MFCs the stand-in has.
        /// </summary>
        public void SET_FLOW(object[] args)
        {
            lock (_state.Locker)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    object mfc;
                    if (_state.Data.TryGetValue("Device.System.GP" + (i + 1) + "FlowController", out mfc) && mfc is AITMfcData)
                        ((AITMfcData)mfc).SetPoint = ToDouble(args[i]);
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
