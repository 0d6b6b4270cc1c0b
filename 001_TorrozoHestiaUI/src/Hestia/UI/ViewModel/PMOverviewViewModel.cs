/*
 * A WPF view model for a process chamber overview screen. Properties tagged with Subscription keys
 * hold valve, flow controller, pressure, RF, pump, lid and system state. Computed getters turn
 * that state into visibility, enable flags, colours and display text for the view. Editable
 * setpoint strings are shared between three paths: device setters fill them while in auto mode,
 * entering auto mode clears them, and the manual actions parse and validate them before sending
 * operations through the WCF invoker. InvokeBeforeUpdateProperty re-reads configuration and
 * resizes optional rows before each update, and commands map buttons to start, abort or device
 * operations.
 */
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.RT.Event;
using Torrozo.Core.UI.Dialog;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.Properties;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;
using Torrozo.Platform;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Hestia.UI.ViewModel
{
    /// <summary>
    /// Holds three kinds of state that the view binds to: subscribed inputs, operator-editable
    /// setpoint strings, and getters derived from both plus SCLocal configuration. Several getters
    /// mutate fields, such as the blinking backgrounds, so their result depends on how often they
    /// are read.
    /// </summary>
    class PMOverviewViewModel : UIViewModelBase
    {
        /// <summary>
        /// Takes an object[] whose first two entries name a device and an operation, plus optional
        /// arguments, and forwards it unchanged to DEVICE_OPERATION. RfPowerOnCommandParameter and
        /// RfPowerOffCommandParameter build such arrays.
        /// </summary>
        public ICommand DeviceOperationCommand { get; private set; }
        public ICommand RecipeSelectCommand { get; private set; }
        public ICommand RecipeRunCommand { get; private set; }
        public ICommand RecipeSkipToNextCommand { get; private set; }
        public ICommand RecipeAbortCommand { get; private set; }
        public ICommand RecipeBarcodeInputChangedCommand { get; set; }
        public ICommand LotBarcodeInputChangedCommand { get; set; }
        public ICommand OpenLidCommand { get; private set; }
        public ICommand CloseLidCommand { get; private set; }

        /// <summary>
        /// Valve data is stored as given. No setter logic reacts to it, unlike the flow controller
        /// and RF properties below.
        /// </summary>
        [Subscription(HestiaDevice.GP1Valve, "Device.System")]
        public AITValveData GP1Valve { get; set; }
        [Subscription(HestiaDevice.GP2Valve, "Device.System")]
        public AITValveData GP2Valve { get; set; }
        [Subscription(HestiaDevice.GP3Valve, "Device.System")]
        public AITValveData GP3Valve { get; set; }
        [Subscription(HestiaDevice.GP4Valve, "Device.System")]
        public AITValveData GP4Valve { get; set; }
        [Subscription(HestiaDevice.ChamberPurgeValve, "Device.System")]
        public AITValveData ChamberPurgeValve { get; set; }
        [Subscription(HestiaDevice.VentValve, "Device.System")]
        public AITValveData VentValve { get; set; }
        [Subscription(HestiaDevice.ChamberPumpValve,"Device.System")]
        public AITValveData ChamberPumpValve { get; set; }

        /// <summary>
        /// Each flow controller property has a backing field so its setter can also mirror the
        /// controller setpoint into the matching editable box.
        /// </summary>
        AITMfcData _mfc1;
        [Subscription(HestiaDevice.GP1FlowController, "Device.System")]
        public AITMfcData GP1Mfc {
            get { return _mfc1; }
            set { _mfc1 = value;
                // In auto mode the box follows the controller, with F1 keeping one decimal, so
                // 12.345 shows as "12.3". In manual mode the operator's typed text is left alone.
                // The check reads IsAutoMode as it stands at this moment, so mirroring starts only
                // with updates that arrive after the mode is known.
                if (IsAutoMode) { Mfc1SetPoint = _mfc1.SetPoint.ToString("F1"); InvokePropertyChanged("Mfc1SetPoint"); }
            }
        }
        AITMfcData _mfc2;
        [Subscription(HestiaDevice.GP2FlowController, "Device.System")]
        public AITMfcData GP2Mfc {
            get { return _mfc2; }
            set { _mfc2 = value;
                if (IsAutoMode) { Mfc2SetPoint = _mfc2.SetPoint.ToString("F1"); InvokePropertyChanged("Mfc2SetPoint"); }
            }
        }
        AITMfcData _mfc3;
        [Subscription(HestiaDevice.GP3FlowController, "Device.System")]
        public AITMfcData GP3Mfc {
            get { return _mfc3; }
            set { _mfc3 = value;
                if (IsAutoMode) { Mfc3SetPoint = _mfc3.SetPoint.ToString("F1"); InvokePropertyChanged("Mfc3SetPoint"); }
            }
        }
        AITMfcData _mfc4;
        [Subscription(HestiaDevice.GP4FlowController, "Device.System")]
        public AITMfcData GP4Mfc {
            get { return _mfc4; }
            set { _mfc4 = value;
                if (IsAutoMode) { Mfc4SetPoint = _mfc4.SetPoint.ToString("F1"); InvokePropertyChanged("Mfc4SetPoint"); }
            }
        }

        [Subscription(HestiaDevice.ChamberPressure, "Device.System")]
        public AITPressureMeterData ChamberPressure { get; set; }

        AITRfData _rf;
        [Subscription(HestiaDevice.Rf, "Device.System")]
        public AITRfData Rf
        {
            get { return _rf; }
            set
            {
                // The raw RF data is always kept, whatever the mode. Mirroring into the editable
                // boxes happens only in auto mode.
                _rf = value;
                if (IsAutoMode)
                {
                    // F0 rounds to whole numbers, so a power setpoint of 150.6 shows as "151".
                    // Each box gets its own change notification, because these setpoint properties
                    // are pushed to the view explicitly.
                    RfPowerSetPoint = _rf.PowerSetPoint.ToString("F0"); InvokePropertyChanged("RfPowerSetPoint");
                    RfDutySetPoint = _rf.DutySetPoint.ToString("F0"); InvokePropertyChanged("RfDutySetPoint");
                    RfFrequencySetPoint = _rf.FrequencySetPoint.ToString("F0"); InvokePropertyChanged("RfFrequencySetPoint");
                    RfMatchProcessModeSetPoint = _rf.TritonMatchProcessModeDisplay; InvokePropertyChanged("RfMatchProcessModeSetPoint");
                    RfMatchPositionC1SetPoint = _rf.MatchPositionC1SetPoint.ToString("F0"); InvokePropertyChanged("RfMatchPositionC1SetPoint");
                    RfMatchPositionC2SetPoint = _rf.MatchPositionC2SetPoint.ToString("F0"); InvokePropertyChanged("RfMatchPositionC2SetPoint");
                    // WorkMode 1 maps to "Continuous" and every other value maps to "Pulsing".
                    // These are the two strings DoRfPower accepts as an RF mode.
                    RfModeSetPoint = _rf.WorkMode == 1 ? "Continuous" : "Pulsing"; InvokePropertyChanged("RfModeSetPoint");
                }
            }
        }

        [Subscription(HestiaDevice.ChamberPump, "Device.System")]
        public AITPumpData Pump { get; set; }

        AITBoostPumpData _boost;
        public AITBoostPumpData BoostPump
        {
            get { return _boost; }
            set
            {
                _boost = value;
                // Only the pressure setpoint is mirrored. IsAutoMode clears this box on the switch
                // into auto mode, and the next assignment here refills it.
                if (IsAutoMode)
                {
                    BoostPumpPressureSetPoint = _boost.PressureSetPoint.ToString("F0"); InvokePropertyChanged("BoostPumpPressureSetPoint");
                }
            }
        }

        AITThrottleValveData _tv;
        public AITThrottleValveData Tv
        {
            get { return _tv; }
            set
            {
                _tv = value;
                // Mode text, position and pressure feed the same three boxes that DoGasFlow
                // validates when the throttle valve is controlled independently.
                if (IsAutoMode)
                {
                    ThrottleValveModeSetPoint = _tv.TextMode; InvokePropertyChanged("ThrottleValveModeSetPoint");
                    ThrottleValvePositionSetPoint = _tv.PositionSetPoint.ToString("F0"); InvokePropertyChanged("ThrottleValvePositionSetPoint");
                    ThrottleValvePressureSetPoint = _tv.PressureSetPoint.ToString("F0"); InvokePropertyChanged("ThrottleValvePressureSetPoint");
                }
            }
        }

        /// <summary>
        /// Set in InvokeBeforeUpdateProperty from EnableThrottleValve: 30 and Visible when enabled,
        /// 0 and Hidden otherwise, which collapses the throttle valve row.
        /// </summary>
        public double TvHeight { get; set; }
        public Visibility TvVisible { get; set; }

        /// <summary>
        /// Starts as an empty instance, so the door visibility and lid enable getters have an
        /// object to read before any lid data is assigned.
        /// </summary>
        AITLidData _chamberDoorLid = new AITLidData();

        [Subscription(HestiaDevice.ChamberDoorLid, "Device.System")]
        public AITLidData ChamberDoorLid
        {
            get { return _chamberDoorLid; }
            set { _chamberDoorLid = value; }
        }

        [Subscription(StateData.ProcessStatus, "System")]
        public string ProcessStatus { get; set; }

        [Subscription(StateData.RecipeStepTimeElapsed, "System")]
        public string RecipeStepTimeElapsed { get; set; }

        [Subscription(StateData.RecipeStepTimeSetPoint, "System")]
        public string RecipeStepTimeSetPoint { get; set; }

        /// <summary>
        /// The recipe step value is always stored. It is copied into the editable
        /// ElectrodeTemperatureSetPoint only in auto mode, which is the box DoRfPower parses for a
        /// heat-up end condition.
        /// </summary>
        string _recipeStepElectrodeTempSetPoint;
        [Subscription(StateData.RecipeStepElectrodeTemperatureSetPoint, "System")]
        public string RecipeStepElectrodeTempSetPoint
        {
            get { return _recipeStepElectrodeTempSetPoint; }
            set
            {
                _recipeStepElectrodeTempSetPoint = value;
                if (IsAutoMode)
                {
                    ElectrodeTemperatureSetPoint = _recipeStepElectrodeTempSetPoint;
                    InvokePropertyChanged("ElectrodeTemperatureSetPoint");
                }
            }
        }

        /// <summary>
        /// Same pattern as the electrode temperature: in auto mode the recipe's RF time becomes the
        /// RfTimeSetPoint box that DoRfPower requires to be above 0.
        /// </summary>
        string _recipeStepRfTimeSetPoint;
        [Subscription(StateData.RecipeStepRfTimeSetPoint, "System")]
        public string RecipeStepRfTimeSetPoint
        {
            get { return _recipeStepRfTimeSetPoint; }
            set
            {
                _recipeStepRfTimeSetPoint = value;
                if (IsAutoMode)
                {
                    RfTimeSetPoint = _recipeStepRfTimeSetPoint;
                    InvokePropertyChanged("RfTimeSetPoint");
                }
            }
        }

        bool _isAutoMode;

        /// <summary>
        /// A rising-edge trigger that is fed IsAutoMode. Its Q output marks the single update on
        /// which the mode turns from manual to auto.
        /// </summary>
        R_TRIG _trigChangeToAuto = new R_TRIG();

        [Subscription(StateData.IsAutoMode, "System")]
        public bool IsAutoMode
        {
            get { return _isAutoMode; }
            set
            {
                _isAutoMode = value;
                // Per the usual R_TRIG behaviour, Q is true only on the assignment where CLK goes
                // from false to true. Repeated true updates clear nothing, and a false update
                // re-arms the trigger.
                _trigChangeToAuto.CLK = _isAutoMode;

                // Entering auto mode blanks every editable setpoint, Mfc5 and StepModeSetPoint
                // included, so values typed in manual mode do not linger. The device and recipe
                // setters refill the boxes on their next assignment.
                if (_trigChangeToAuto.Q)
                {
                    ThrottleValveModeSetPoint = "";
                    InvokePropertyChanged("ThrottleValveModeSetPoint");
                    ThrottleValvePositionSetPoint = "";
                    InvokePropertyChanged("ThrottleValvePositionSetPoint");
                    ThrottleValvePressureSetPoint = "";
                    InvokePropertyChanged("ThrottleValvePressureSetPoint");
                    BoostPumpPressureSetPoint = "";
                    InvokePropertyChanged("BoostPumpPressureSetPoint");

                    RfTimeSetPoint = "";
                    InvokePropertyChanged("RfTimeSetPoint");
                    RfModeSetPoint = "";
                    InvokePropertyChanged("RfModeSetPoint");
                    RfPowerSetPoint = "";
                    InvokePropertyChanged("RfPowerSetPoint");
                    RfFrequencySetPoint = "";
                    InvokePropertyChanged("RfFrequencySetPoint");
                    RfDutySetPoint = "";
                    InvokePropertyChanged("RfDutySetPoint");
                    RfMatchProcessModeSetPoint = "";
                    InvokePropertyChanged("RfMatchProcessModeSetPoint");
                    RfMatchPositionC1SetPoint = "";
                    InvokePropertyChanged("RfMatchPositionC1SetPoint");
                    RfMatchPositionC2SetPoint = "";
                    InvokePropertyChanged("RfMatchPositionC2SetPoint");

                    Mfc1SetPoint = "";
                    InvokePropertyChanged("Mfc1SetPoint");
                    Mfc2SetPoint = "";
                    InvokePropertyChanged("Mfc2SetPoint");
                    Mfc3SetPoint = "";
                    InvokePropertyChanged("Mfc3SetPoint");
                    Mfc4SetPoint = "";
                    InvokePropertyChanged("Mfc4SetPoint");
                    Mfc5SetPoint = "";
                    InvokePropertyChanged("Mfc5SetPoint");

                    ElectrodeTemperatureSetPoint = "";
                    InvokePropertyChanged("ElectrodeTemperatureSetPoint");

                    StepModeSetPoint = "";
                    InvokePropertyChanged("StepModeSetPoint");
                }
            }
        }

        /// <summary>
        /// Every manual-only enable flag below is derived from this negation, so they all change
        /// together with IsAutoMode.
        /// </summary>
        public bool IsManualMode
        {
            get { return !IsAutoMode; }
        }

        /// <summary>
        /// Match position boxes, like the electrode temperature and RF time boxes, accept input
        /// only in manual mode.
        /// </summary>
        public bool IsMatchPositionInputEnabled
        {
            get { return IsManualMode; }
        }

        [Subscription(StateData.RecipeStepNo, "System")]
        public int RecipeStepNo { get; set; }

        int _recipeStepMode;

        [Subscription(StateData.RecipeStepMode, "System")]
        public int RecipeStepMode
        {
            get { return _recipeStepMode; }
            set
            {
                _recipeStepMode = value;
                if (IsAutoMode)
                {
                    // Code 2 shows "Heat Up", 0 shows "RF Time", and any other code shows "Step
                    // Time". DoRfPower chooses the HEAT_UP end condition only for the exact text
                    // "Heat Up"; both other texts give TIME.
                    switch (_recipeStepMode)
                    {
                        case 2:
                            StepModeSetPoint = "Heat Up";
                            break;
                        case 0:
                            StepModeSetPoint = "RF Time";
                            break;
                        default:
                            StepModeSetPoint = "Step Time";
                            break;
                    }
                    InvokePropertyChanged("StepModeSetPoint");
                }
            }
        }

        [Subscription(StateData.RecipeProcessTime, "System")]
        public string RecipeProcessTime { get; set; }
        [Subscription(StateData.PumpTime, "System")]
        public string PumpTime { get; set; }
        /// <summary>
        /// Holds a PMState value as an int. The enable flags, the blinking backgrounds,
        /// IsProcessing and the chamber status text all compare against PMState members cast to
        /// int.
        /// </summary>
        [Subscription(StateData.PmStatus, "Chamber")]
        public int PMStatus { get; set; }
        [Subscription(StateData.IsPumpingOkForProcess, "System")]
        public bool IsPumpingOkForProcess { get; set; }
        [Subscription(StateData.IsCoolingOkForProcess, "System")]
        public bool IsCoolingOkForProcess { get; set; }
        [Subscription(StateData.IsGasFlowingOkForProcess, "System")]
        public bool IsGasFlowingOkForProcess { get; set; }
        [Subscription(StateData.DataLogName, "System")]
        public string DataLogName { get; set; }

        [Subscription(StateData.TotalCycle, "System")]
        public int TotalCycle { get; set; }

        /// <summary>
        /// Empty when there is no throttle valve data or the valve is disabled in config. Otherwise
        /// it shows rounded position feedback, so 42.7 gives "43%".
        /// </summary>
        public string TvText
        {
            get
            {
                if (Tv == null || !SCLocal.PressureControlConfig.EnableThrottleValve)
                    return "";
                return string.Format("{0}%", Tv.PositionFeedback.ToString("F0"));
            }
        }
        public string TvTextBackground
        {
            get
            {
                // Transparent hides the badge under the same two conditions as TvText. Any State
                // other than 1 gives red and State 1 gives green.
                if (Tv == null || !SCLocal.PressureControlConfig.EnableThrottleValve)
                    return "Transparent";
                else if (Tv.State != 1)
                    return "Red";
                else return "Green";
            }
        }

        public Visibility DoorCloseVisibility
        {
            // Visible only while the lid reports closed. This getter and the next two read the
            // same two flags, so at most one of the three is Visible.
            get { return ChamberDoorLid.IsClose ? Visibility.Visible : Visibility.Hidden; }
        }
        public Visibility DoorOpenVisibility
        {
            get { return ChamberDoorLid.IsOpen ? Visibility.Visible : Visibility.Hidden; }
        }
        public Visibility DoorUnknownVisibility
        {
            // Shows the unknown marker only when neither IsClose nor IsOpen is set. If either flag
            // is true, this marker is hidden.
            get { return ChamberDoorLid.IsClose || ChamberDoorLid.IsOpen ? Visibility.Hidden : Visibility.Visible; }
        }
        public double ElectrodeTemperatureFeedback
        {
            get { return 0; }
        }
        public bool EnableElectrodeTemperatureSetPoint
        {
            get
            {
                return IsManualMode;
            }
        }

        public bool EnableRfTimeSetPoint
        {
            get
            {
                return IsManualMode;
            }
        }

        public bool IsEnableOpenLid
        {
            get
            {
                // Opening is offered unless the lid already reads open or the chamber is in
                // PROCESSING. Closing, below, mirrors this with IsClose.
                return !ChamberDoorLid.IsOpen && PMStatus != (int)PMState.PROCESSING;
            }
        }
        public bool IsEnableCloseLid
        {
            get { return !ChamberDoorLid.IsClose && PMStatus != (int)PMState.PROCESSING; }
        }
        public bool IsLeftTcAsControlTc
        {
            // Picks which electrode thermocouple the view marks as the control one. The right one
            // is simply the negation, so exactly one is flagged.
            get { return SCLocal.CoolingConfig.EnableElectrodeTcLeftAsControlTc; }
        }
        public bool IsRightTcAsControlTc
        {
            get { return !IsLeftTcAsControlTc; }
        }
        public bool IsEnableRecipeScan
        {
            // Barcode scanning, selection and start all require auto mode and a chamber outside
            // STEP_RUNNING, WAIT_PROCESS_FINISHED and PR_ENDED.
            get { return IsAutoMode && !IsProcessing; }
        }
        public bool IsEnableLotScan
        {
            get { return IsAutoMode && !IsProcessing; }
        }
        public bool IsEnableSelectRecipe
        {
            // When barcodes are enabled, manual recipe selection in auto mode also needs
            // EnableSelectRecipeInAutoRun; with barcodes off, selection is allowed.
            get { return IsAutoMode && !IsProcessing && (!SCLocal.BarcodeConfig.EnableBarcode || SCLocal.BarcodeConfig.EnableSelectRecipeInAutoRun); }
        }
        public bool IsEnableStartRecipe
        {
            // Start also needs a non-empty SelectedRecipeName, which SelectRecipe or a recipe
            // barcode lookup provides.
            get { return IsAutoMode && !string.IsNullOrEmpty(SelectedRecipeName) && !IsProcessing; }
        }
        public bool IsEnableNextStep
        {
            // Next step and stop are the counterpart of start: allowed only in auto mode while a
            // recipe is processing.
            get { return IsAutoMode && IsProcessing; }
        }
        public bool IsEnableStopRecipe
        {
            get { return IsAutoMode && IsProcessing; }
        }
        /// <summary>
        /// Refreshed from BarcodeConfig.EnableBarcode in InvokeBeforeUpdateProperty. The three
        /// barcode-related row heights below depend on it.
        /// </summary>
        public bool IsBarcodeEnabled { get; set; }
        public bool IsRfPowerOn
        {
            // False until RF data has arrived. The power on and off button enables and the chamber
            // glow visibility all derive from it.
            get { return Rf != null && Rf.IsRfOn; }
        }
        public bool SensorValue
        {
            get { return false; }
        }
        public bool IsManualButtonEnabled
        {
            get
            {
                return IsAutoMode;
            }
        }
        public bool IsAutoButtonEnabled
        {
            get
            {
                return !IsAutoMode;
            }
        }

        public bool IsPumping
        {
            get { return PMStatus == (int)PMState.PUMPING; }
        }
        public string RecipeStepNoDisplay
        {
            get
            {
                // The step number is shown only while the chamber is in WAIT_PROCESS_FINISHED; in
                // any other state it shows "--".
                return PMStatus == (int)PMState.WAIT_PROCESS_FINISHED ? RecipeStepNo.ToString() : "--";
            }
        }
        public string RecipeStepModeDisplay
        {
            get
            {
                // Uses the same code mapping as the RecipeStepMode setter, with " Mode" appended,
                // and is also limited to WAIT_PROCESS_FINISHED.
                if (PMStatus != (int)PMState.WAIT_PROCESS_FINISHED)
                    return "--";

                switch (RecipeStepMode)
                {
                    case 2:
                        return "Heat Up Mode";
                    case 0:
                        return "RF Time Mode";
                    default:
                        return "Step Time Mode";
                }
            }
        }

        /// <summary>
        /// The remembered colour is the blink phase. The getter itself flips it, so each read while
        /// active alternates the colour.
        /// </summary>
        string _pumpButtonBackground = "CadetBlue";
        public string PumpButtonBackground
        {
            get
            {
                if (IsPumping)
                {
                    // Starting from "CadetBlue", the first read while pumping returns "#95B3D7",
                    // the next "Blue", then "#95B3D7" again. The blink rate therefore follows how
                    // often the view reads the property.
                    _pumpButtonBackground = _pumpButtonBackground == "#95B3D7" ? "Blue" : "#95B3D7";
                    return _pumpButtonBackground;
                }
                else if (IsPumpingOkForProcess)
                    return "#00C900";
                // When not pumping, a chamber that is ready to pump shows green "#00C900" and
                // otherwise the idle "CadetBlue". The blink phase is kept for the next pumping
                // period.
                return "CadetBlue";
            }
        }

        public bool IsGasFlowing
        {
            get { return PMStatus == (int)PMState.GAS_FLOW; }
        }

        string _gasFlowButtonBackground = "CadetBlue";
        /// <summary>
        /// Same blink scheme as PumpButtonBackground, keyed on the GAS_FLOW state, with green when
        /// IsGasFlowingOkForProcess is true.
        /// </summary>
        public string GasFlowButtonBackground
        {
            get
            {
                if (IsGasFlowing)
                {
                    _gasFlowButtonBackground = _gasFlowButtonBackground == "#95B3D7" ? "Blue" : "#95B3D7";
                    return _gasFlowButtonBackground;
                }
                else if (IsGasFlowingOkForProcess)
                    return "#00C900";
                return "CadetBlue";
            }
        }

        public bool IsCooling
        {
            get { return true; }
        }

        string _coolingButtonBackground = "CadetBlue";
        /// <summary>
        /// Same blink scheme as PumpButtonBackground, with IsCooling deciding whether to blink and
        /// IsCoolingOkForProcess deciding whether to show green.
        /// </summary>
        public string CoolingButtonBackground
        {
            get
            {
                if (IsCooling)
                {
                    _coolingButtonBackground = _coolingButtonBackground == "#95B3D7" ? "Blue" : "#95B3D7";
                    return _coolingButtonBackground;
                }
                else if (IsCoolingOkForProcess)
                    return "#00C900";
                return "CadetBlue";
            }
        }

        public bool IsRfPowering
        {
            get { return PMStatus == (int)PMState.RF_ON; }
        }

        string _rfPowerButtonBackground = "CadetBlue";
        /// <summary>
        /// Blinks while in RF_ON. Unlike pump and gas flow there is no green ready colour, only
        /// blinking or "CadetBlue".
        /// </summary>
        public string RfPowerButtonBackground
        {
            get
            {
                if (IsRfPowering)
                {
                    _rfPowerButtonBackground = _rfPowerButtonBackground == "#95B3D7" ? "Blue" : "#95B3D7";
                    return _rfPowerButtonBackground;
                }
                return "CadetBlue";
            }
        }

        public bool IsCyclePurging
        {
            get { return PMStatus == (int)PMState.CYCLE_PURGE; }
        }

        string _cyclePurgeButtonBackground = "CadetBlue";
        /// <summary>
        /// Blinks while in CYCLE_PURGE, otherwise "CadetBlue". DoCyclePurge uses the same state to
        /// decide between abort and start.
        /// </summary>
        public string CyclePurgeButtonBackground
        {
            get
            {
                if (IsCyclePurging)
                {
                    _cyclePurgeButtonBackground = _cyclePurgeButtonBackground == "#95B3D7" ? "Blue" : "#95B3D7";
                    return _cyclePurgeButtonBackground;
                }
                return "CadetBlue";
            }
        }

        public bool IsVenting
        {
            get { return PMStatus == (int)PMState.VENTING; }
        }

        string _ventButtonBackground = "CadetBlue";
        /// <summary>
        /// Blinks while in VENTING, otherwise "CadetBlue". DoVent aborts when this state is active.
        /// </summary>
        public string VentButtonBackground
        {
            get
            {
                if (IsVenting)
                {
                    _ventButtonBackground = _ventButtonBackground == "#95B3D7" ? "Blue" : "#95B3D7";
                    return _ventButtonBackground;
                }
                return "CadetBlue";
            }
        }

        public bool IsProcessing
        {
            get
            {
                // A recipe counts as processing in any of three states: step running, waiting for
                // the process to finish, or process ended.
                return PMStatus == (int)PMState.STEP_RUNNING || PMStatus == (int)PMState.WAIT_PROCESS_FINISHED || PMStatus == (int)PMState.PR_ENDED;
            }
        }

        public Visibility RfPowerOnChamberVisibility
        {
            get
            {
                // The RF glow over the chamber follows the generator output flag, not the RF_ON
                // chamber state.
                return IsRfPowerOn ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public Visibility BoostPumpVisibility
        {
            get; set;
        }

        public bool IsRfPowerOnEnabled
        {
            get { return !IsRfPowerOn; }
        }
        public bool IsRfPowerOffEnabled
        {
            get { return IsRfPowerOn; }
        }

        public string ChamberStatus
        {
            get
            {
                // Joins the localized label resource with the enum name, for example "<label> :
                // ERROR". A PMStatus that matches no PMState member prints as its number.
                return string.Format("{0} : {1}", System.Windows.Application.Current.Resources["GlobalLableChamberStatus"], (PMState)PMStatus);
            }
        }

        public Brush ChamberStatusBkColor
        {
            get
            {
                // ERROR gives red, INIT gives blue, and every other state, including unnamed
                // values, gives light green.
                switch ((PMState)PMStatus)
                {
                    case PMState.ERROR:
                        return System.Windows.Media.Brushes.Red;
                    case PMState.INIT:
                        return System.Windows.Media.Brushes.Blue;
                    default:
                        return System.Windows.Media.Brushes.LightGreen;
                }
            }
        }
        public Brush ChamberStatusForeColor
        {
            get
            {
                return System.Windows.Media.Brushes.Black;
            }
        }

        public double RfReflectPower { get; set; }
        public double RfForwardPower { get; set; }

        public object[] RfPowerOnCommandParameter
        {
            // Each read builds a new array for DeviceOperationCommand: device Rf, operation
            // SwitchOutput, and "true" here or "false" in the off array.
            get { return new object[] { HestiaDevice.Rf.ToString(), AITRfOperation.SwitchOutput.ToString(), "true" }; }
        }
        public object[] RfPowerOffCommandParameter
        {
            get { return new object[] { HestiaDevice.Rf.ToString(), AITRfOperation.SwitchOutput.ToString(), "false" }; }
        }

        public double LotBarcodeHeight
        {
            // Lot and recipe barcode rows get 35 when barcodes are enabled, and the data log row
            // gets 35 when they are not, so only one of the two layouts is shown.
            get { return IsBarcodeEnabled ? 35 : 0; }
        }

        public double DataLogHeight
        {
            get { return IsBarcodeEnabled ? 0 : 35; }
        }

        public double RecipeBarcodeHeight
        {
            get { return IsBarcodeEnabled ? 35 : 0; }
        }

        public string Barcode1
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText))
                    return "";

                // Splits the scanned lot text on '/'. For "A1/B2/C3", Barcode1 to Barcode3 are
                // "A1", "B2" and "C3", and Barcode4 and Barcode5 are "".
                string[] b = LotBarcodeInputText.Split('/');
                if (b.Length > 0)
                    return b[0];
                return "";
            }
        }
        public string Barcode2
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText))
                    return "";

                string[] b = LotBarcodeInputText.Split('/');
                // Each BarcodeN getter returns the Nth '/'-separated part, or "" when there are
                // fewer parts. LotBarcodeInputChanged raises all five notifications after the text
                // changes.
                if (b.Length > 1)
                    return b[1];
                return "";
            }
        }
        public string Barcode3
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText))
                    return "";

                string[] b = LotBarcodeInputText.Split('/');
                if (b.Length > 2)
                    return b[2];
                return "";
            }
        }
        public string Barcode4
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText))
                    return "";

                string[] b = LotBarcodeInputText.Split('/');
                if (b.Length > 3)
                    return b[3];
                return "";
            }
        }
        public string Barcode5
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText))
                    return "";

                string[] b = LotBarcodeInputText.Split('/');
                if (b.Length > 4)
                    return b[4];
                return "";
            }
        }

        public string RecipeBarcodeInputText { get; set; }

        /// <summary>
        /// The length and count limits are copied from BarcodeConfig on each update; nothing in
        /// this class checks them against the input text.
        /// </summary>
        public int RecipeBarcodeLength { get; set; }

        public string LotBarcodeInputText { get; set; }

        public int LotBarcodeLength { get; set; }


        public int LotBarcodeMaxCount { get; set; }

        /// <summary>
        /// Filled once in the constructor from System_PumpBasePressure. DoPump requires it to lie
        /// strictly between 0.01 and 1000 and writes it back before LOAD_CONFIG.
        /// </summary>
        [IgnorePropertyChange]
        public string BasePressureSetPoint { get; set; }

        /// <summary>
        /// Filled once in the constructor from System_PumpTimeLimit. DoPump requires it to lie
        /// strictly between 0.01 and 1200.
        /// </summary>
        [IgnorePropertyChange]
        public string PumpLimitSetPoint { get; set; }

        /// <summary>
        /// DoRfPower sends this as the critical electrode temperature and rejects it when it is
        /// above SCLocal.ProcessConfig.ElectrodeTemperatureCriticalDefault or not above 0.
        /// </summary>
        [IgnorePropertyChange]
        public string ManualProcessElectrodeCriticalTemperatureSetPoint { get; set; }

        /// <summary>
        /// Holds display text, not a code: "Heat Up", "RF Time", "Step Time" or "". DoRfPower
        /// compares it by exact string.
        /// </summary>
        string _stepModeSetPoint = "";
        [IgnorePropertyChange]
        public string StepModeSetPoint
        {
            get { return _stepModeSetPoint; }
            set { _stepModeSetPoint = value; }
        }

        [IgnorePropertyChange]
        public string ElectrodeTemperatureSetPoint { get; set; }

        /// <summary>
        /// DoGasFlow accepts only the texts "Pressure" and "Position" here when the throttle valve
        /// is independently controlled.
        /// </summary>
        [IgnorePropertyChange]
        public string ThrottleValveModeSetPoint { get; set; }

        [IgnorePropertyChange]
        public string ThrottleValvePositionSetPoint { get; set; }

        [IgnorePropertyChange]
        public string ThrottleValvePressureSetPoint { get; set; }

        [IgnorePropertyChange]
        public string BoostPumpPressureSetPoint { get; set; }

        [IgnorePropertyChange]
        public string RfTimeSetPoint { get; set; }

        /// <summary>
        /// Must read "Continuous" or "Pulsing" when RF power is started. InvokeBeforeUpdateProperty
        /// forces "Continuous" whenever pulsing is disabled in config.
        /// </summary>
        string _rfModeSetPoint;
        [IgnorePropertyChange]
        public string RfModeSetPoint
        {
            get { return _rfModeSetPoint; }
            set
            {
                _rfModeSetPoint = value;
            }
        }

        [IgnorePropertyChange]
        public string RfPowerSetPoint { get; set; }

        [IgnorePropertyChange]
        public string RfFrequencySetPoint { get; set; }

        [IgnorePropertyChange]
        public string RfDutySetPoint { get; set; }

        [IgnorePropertyChange]
        public string RfMatchPositionC1SetPoint { get; set; }

        [IgnorePropertyChange]
        public string RfMatchPositionC2SetPoint { get; set; }

        /// <summary>
        /// DoRfPower accepts "Preset" or "Hold"; any other text, including blank, is reported as an
        /// invalid match mode.
        /// </summary>
        [IgnorePropertyChange]
        public string RfMatchProcessModeSetPoint { get; set; }

        /// <summary>
        /// Mfc1 to Mfc5 become, in this order, the five flow values of SET_FLOW in DoGasFlow, with
        /// blank boxes sent as 0.
        /// </summary>
        [IgnorePropertyChange]
        public string Mfc1SetPoint { get; set; }
        [IgnorePropertyChange]
        public string Mfc2SetPoint { get; set; }
        [IgnorePropertyChange]
        public string Mfc3SetPoint { get; set; }
        [IgnorePropertyChange]
        public string Mfc4SetPoint { get; set; }
        [IgnorePropertyChange]
        public string Mfc5SetPoint { get; set; }

        /// <summary>
        /// Set by SelectRecipe or the recipe barcode lookup and cleared by empty barcode input.
        /// RunRecipe sends it with START_RECIPE.
        /// </summary>
        [IgnorePropertyChange]
        public string SelectedRecipeName { get; set; }
        public string RecipeStatusBackground
        {
            // Green while a recipe is processing in any of the three IsProcessing states, blue
            // otherwise.
            get { return IsProcessing ? "Green" : "Blue"; }
        }

        /// <summary>
        /// The GP heights and visibilities are set per gas line from GasLineConfig in
        /// InvokeBeforeUpdateProperty: 30 and Visible, or 0 and Hidden.
        /// </summary>
        public double GP1Height { get; set; }
        public double GP2Height { get; set; }
        public double GP3Height { get; set; }
        public double GP4Height { get; set; }
        public double GP5Height { get; set; }

        public Visibility GP1Visible { get; set; }
        public Visibility GP2Visible { get; set; }
        public Visibility GP3Visible { get; set; }
        public Visibility GP4Visible { get; set; }
        public Visibility GP5Visible { get; set; }

        public double RFPulsingHeight { get; set; }

        public double RFReflectHeight { get; set; }

        public double RFC1C2Height { get; set; }

        public double BoostPumpHeight { get; set; }

        /// <summary>
        /// Holds the RF mode choices for the view. It starts with "Continuous", and "Pulsing" is
        /// added or removed to track RfConfig.EnablePulsingFunction.
        /// </summary>
        public ObservableCollection<string> RFModeItems { get; set; }
        public bool IsRFModeSelectable { get; set; }

        public bool IsFullControlPermission { get; set; }
        /// <summary>
        /// Direct device control needs both system test mode and full control permission.
        /// </summary>
        public bool EnableDeviceControl { get { return (SCLocal.System.IsTestMode && IsFullControlPermission); } }

        public PMOverviewViewModel() : base("PMOverviewViewModel")
        {
            DeviceOperationCommand = new DelegateCommand<object>(DeviceOperation);
            // InvokeCommand takes a single token such as "Pump" or "Vent" and routes it through
            // Invoke.
            InvokeCommand = new DelegateCommand<object>(Invoke);
            RecipeSelectCommand = new DelegateCommand<object>(SelectRecipe);
            RecipeRunCommand = new DelegateCommand<object>(RunRecipe);
            RecipeSkipToNextCommand = new DelegateCommand<object>(SkipRecipe);
            RecipeAbortCommand = new DelegateCommand<object>(AbortRecipe);
            RecipeBarcodeInputChangedCommand = new DelegateCommand<object>(RecipeBarcodeInputChanged);
            LotBarcodeInputChangedCommand = new DelegateCommand<object>(LotBarcodeInputChanged);
            OpenLidCommand = new DelegateCommand<object>(OpenLid);
            CloseLidCommand = new DelegateCommand<object>(CloseLid);

            // The config values are unboxed as double and then narrowed to float before
            // formatting, so a stored 0.1 shows as "0.1". A stored value of another boxed type
            // would make the cast throw.
            BasePressureSetPoint = ((float)(double)UiApplication.Instance.WCF.Query.GetConfig("System_PumpBasePressure")).ToString();
            PumpLimitSetPoint = ((float)(double)UiApplication.Instance.WCF.Query.GetConfig("System_PumpTimeLimit")).ToString();
            ManualProcessElectrodeCriticalTemperatureSetPoint = ((float)(double)UiApplication.Instance.WCF.Query.GetConfig("CoolingConfig_ElectrodeCriticalTemperatureManualProcess")).ToString();

            // 获取界面所需的所有配置
            SCLocal.RetrieveAll();

            // Reads the throttle valve and RF data once so the mode boxes start filled even before
            // any subscribed update arrives. Either value may be null.
            var data = (AITThrottleValveData)UiApplication.Instance.WCF.Query.GetData("Device.System.ThrottleValve");
            var rfData = (AITRfData)UiApplication.Instance.WCF.Query.GetData("Device.System.Rf");

            // Only "Continuous" is present at first; InvokeBeforeUpdateProperty adds "Pulsing"
            // once the config enables it.
            RFModeItems = new ObservableCollection<string>();
            RFModeItems.Add("Continuous");

            if (data != null)
            {
                // Only the throttle valve mode text is seeded. Position and pressure start blank
                // until auto-mode updates or the operator fill them.
                ThrottleValveModeSetPoint = data.TextMode;

            }

            if (rfData != null)
            {
                // The RF work mode and match process mode texts are seeded so DoRfPower can accept
                // them without the operator picking them first.
                RfModeSetPoint = rfData.TextWorkMode;
                InvokePropertyChanged("RfModeSetPoint");

                RfMatchProcessModeSetPoint = rfData.TritonMatchProcessModeDisplay;
                InvokePropertyChanged("RfMatchProcessModeSetPoint");
            }

            // With "Step Time" as the starting step mode, DoRfPower uses the TIME end condition
            // until auto data or the operator changes it.
            StepModeSetPoint = "Step Time";
            InvokePropertyChanged("StepModeSetPoint");
        }

        protected override void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
            // Configuration is refreshed before the visibility and height values below are derived
            // from SCLocal. The incoming data dictionary itself is not read here.
            UpdateAllConfig();
            // Each enabled gas line gets a 30-high visible row, and each disabled one collapses to
            // 0 and is hidden.
            GP1Visible = SCLocal.GasLineConfig.Gas1Enable ? Visibility.Visible : Visibility.Hidden;
            GP1Height = SCLocal.GasLineConfig.Gas1Enable ? 30 : 0;
            GP2Visible = SCLocal.GasLineConfig.Gas2Enable ? Visibility.Visible : Visibility.Hidden;
            GP2Height = SCLocal.GasLineConfig.Gas2Enable ? 30 : 0;
            GP3Visible = SCLocal.GasLineConfig.Gas3Enable ? Visibility.Visible : Visibility.Hidden;
            GP3Height = SCLocal.GasLineConfig.Gas3Enable ? 30 : 0;
            GP4Visible = SCLocal.GasLineConfig.Gas4Enable ? Visibility.Visible : Visibility.Hidden;
            GP4Height = SCLocal.GasLineConfig.Gas4Enable ? 30 : 0;
            GP5Visible = SCLocal.GasLineConfig.Gas5Enable ? Visibility.Visible : Visibility.Hidden;
            GP5Height = SCLocal.GasLineConfig.Gas5Enable ? 30 : 0;

            BoostPumpVisibility = SCLocal.PressureControlConfig.EnableBoosterPump ? Visibility.Visible : Visibility.Hidden;
            // The booster pump row height follows the visibility just chosen, so the two values
            // cannot disagree.
            BoostPumpHeight = BoostPumpVisibility == Visibility.Visible ? 30 : 0;

            // These barcode settings drive LotBarcodeHeight, DataLogHeight, RecipeBarcodeHeight
            // and IsEnableSelectRecipe.
            IsBarcodeEnabled = SCLocal.BarcodeConfig.EnableBarcode;
            LotBarcodeLength = SCLocal.BarcodeConfig.MaxLotInputBarcodeLength;
            LotBarcodeMaxCount = SCLocal.BarcodeConfig.MaxLotBarcodeCount;
            RecipeBarcodeLength = SCLocal.BarcodeConfig.MaxRecipeInputBarcodeLength;

            TvVisible = SCLocal.PressureControlConfig.EnableThrottleValve ? Visibility.Visible : Visibility.Hidden;
            TvHeight = SCLocal.PressureControlConfig.EnableThrottleValve ? 30 : 0;

            // Each optional RF row is 30 high when its feature is enabled in RfConfig and 0
            // otherwise.
            RFPulsingHeight = SCLocal.RfConfig.EnablePulsingFunction ? 30 : 0;
            RFC1C2Height = SCLocal.RfConfig.EnableC1C2Position ? 30 : 0;
            RFReflectHeight = SCLocal.RfConfig.EnableReflectPower ? 30 : 0;

            // RFModeItems is an ObservableCollection bound to the view, so it is changed on the UI
            // thread through the dispatcher. This method may run on another thread.
            App.Current.Dispatcher.Invoke(() =>
            {
                // Acts only when the config and the list disagree, so "Pulsing" is added at most
                // once and removed only if present.
                if (SCLocal.RfConfig.EnablePulsingFunction != RFModeItems.Contains("Pulsing"))
                {
                    if (SCLocal.RfConfig.EnablePulsingFunction)
                    {
                        RFModeItems.Add("Pulsing");
                    }
                    else
                    {
                        RFModeItems.Remove("Pulsing");
                    }
                }

                // With pulsing disabled, the RF mode box is forced back to "Continuous" on every
                // update, which overrides a stale "Pulsing" value.
                if (!SCLocal.RfConfig.EnablePulsingFunction)
                {
                    RfModeSetPoint = "Continuous";
                    InvokePropertyChanged("RfModeSetPoint");
                }
            });

            // Pulsing can be chosen only when the feature is enabled and the screen is in manual
            // mode.
            IsRFModeSelectable = SCLocal.RfConfig.EnablePulsingFunction && IsManualMode;
        }

        private void DeviceOperation(object param)
        {
            // The cast throws if the parameter is not an object[]. The length check is only a
            // debug-build assertion, so release builds pass shorter arrays through to DoOperation.
            object[] opParameters = (object[])param;
            Debug.Assert(opParameters.Length >= 2);
            UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DEVICE_OPERATION.ToString(), opParameters);
        }

        void Invoke(object param)
        {
            // The parameter's text is split on commas. Only single-token input is handled, so
            // "Pump,1" does nothing, and a null parameter throws here.
            string[] op = param.ToString().Split(',');
            if (op.Length == 1)
            {
                // The six named tokens go to local handlers that validate and choose between start
                // and abort. Any other single token is sent as a raw operation name.
                if (op[0] == "Pump")
                {
                    DoPump();
                }
                else if (op[0] == "GasFlow")
                {
                    DoGasFlow();
                }
                else if (op[0] == "Cooling")
                {
                    DoCooling();
                }
                else if (op[0] == "RfPower")
                {
                    DoRfPower();
                }
                else if (op[0] == "CyclePurge")
                {
                    DoCyclePurge();
                }
                else if (op[0] == "Vent")
                {
                    DoVent();
                }
                else UiApplication.Instance.WCF.Invoker.DoOperation(op[0]);
            }
        }

        /// <summary>
        /// The number in a set point box. Text that is no number, such as "1-2", reads as NaN,
        /// which the checks refuse.
        /// </summary>
        static double ToSetPoint(string text)
        {
            double value;
            // double.TryParse without a culture reads with the current culture. A null string also
            // fails and gives NaN, though the callers already test for empty input first.
            return double.TryParse(text, out value) ? value : double.NaN;
        }

        void DoGasFlow()
        {
            // One button serves start and stop. While gas is flowing it aborts, and a chamber
            // ready for process gets GAS_FLOW without any setpoint checks.
            if (IsGasFlowing)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.ABORT.ToString());
            }
            else if (IsGasFlowingOkForProcess)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.GAS_FLOW.ToString());
            }
            else
            {
                // Throttle valve checks run only when there is valve data, the valve is enabled
                // and pressure control is independent. Otherwise only the flow setpoints are
                // checked.
                if (Tv != null && SCLocal.PressureControlConfig.EnableThrottleValve && SCLocal.PressureControlConfig.IsIndependentControl)
                {
                    PressureCtrlMode towardMode;
                    // The mode box must hold exactly "Pressure" or "Position". A blank or other
                    // text shows a message and sends nothing.
                    if (ThrottleValveModeSetPoint == "Pressure")
                        towardMode = PressureCtrlMode.PRESSURE_MODE;
                    else if (ThrottleValveModeSetPoint == "Position")
                        towardMode = PressureCtrlMode.POSITION_MODE;
                    else
                    {
                        MessageBox.Show(string.Format(Resources.OverviewViewModel_DoGasFlow_PressureControlMode0IsNotValidShouldSelectFirst, ThrottleValveModeSetPoint));
                        return;
                    }

                    // Blank boxes parse as 0 here, but the per-mode checks below reject blanks
                    // explicitly, so 0 only reaches the checks for text that was typed.
                    double pressureSetPoint = string.IsNullOrEmpty(ThrottleValvePressureSetPoint) ? 0 : ToSetPoint(ThrottleValvePressureSetPoint);
                    double positionSetPoint = string.IsNullOrEmpty(ThrottleValvePositionSetPoint) ? 0 : ToSetPoint(ThrottleValvePositionSetPoint);
                    // Only the setpoint of the chosen mode is checked. Pressure must lie in 0 to
                    // 756000 and position in 0 to 100, both bounds inclusive.
                    if (towardMode == PressureCtrlMode.PRESSURE_MODE)
                    {
                        if (string.IsNullOrEmpty(ThrottleValvePressureSetPoint) || double.IsNaN(pressureSetPoint) ||
                            pressureSetPoint < 0 || pressureSetPoint > 756000)
                        {
                            MessageBox.Show(string.Format(Resources.OverviewViewModel_DoGasFlow_Pressure0IsNotValidShouldBeIn0And756000,ThrottleValvePressureSetPoint));
                            return;
                        }
                    }
                    else if (towardMode == PressureCtrlMode.POSITION_MODE)
                    {
                        if (string.IsNullOrEmpty(ThrottleValvePositionSetPoint) || double.IsNaN(positionSetPoint) ||
                            positionSetPoint < 0 || positionSetPoint > 100)
                        {
                            MessageBox.Show(string.Format(Resources.OverviewViewModel_DoGasFlow_Position0IsNotValidShouldBeIn0And100, ThrottleValvePositionSetPoint));
                            return;
                        }
                    }
                }

                // Blank MFC boxes are sent as 0.0. For example, Mfc1 "12.5" with the rest blank
                // gives [12.5, 0, 0, 0, 0].
                var parameter = new object[]
                {
                    ToSetPoint(string.IsNullOrEmpty(Mfc1SetPoint) ? "0.0" : Mfc1SetPoint),
                    ToSetPoint(string.IsNullOrEmpty(Mfc2SetPoint) ? "0.0" : Mfc2SetPoint),
                    ToSetPoint(string.IsNullOrEmpty(Mfc3SetPoint) ? "0.0" : Mfc3SetPoint),
                    ToSetPoint(string.IsNullOrEmpty(Mfc4SetPoint) ? "0.0" : Mfc4SetPoint),
                    ToSetPoint(string.IsNullOrEmpty(Mfc5SetPoint) ? "0.0" : Mfc5SetPoint)
                };

                // Refuses to send a flow command when every setpoint is zero or blank, so at least
                // one gas line must carry a positive flow, or when any setpoint is no number. Blank
                // setpoints count as 0.0 and cannot satisfy this check on their own.
                if (!Array.Exists(parameter, x => (double)x > 0) || Array.Exists(parameter, x => double.IsNaN((double)x)))
                {
                    MessageBox.Show(string.Format(Resources.OverviewViewModel_DoGasFlow_SetFlowValueBeforeFlowingGas));
                    return;
                }

                // SET_FLOW receives the five doubles. The throttle valve setpoints checked above
                // are not part of this parameter list.
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.SET_FLOW.ToString(), parameter);
            }

        }
        void DoCooling()
        {

        }
        void DoRfPower()
        {
            // While RF is on, the button aborts. Otherwise every setpoint is checked and all
            // errors are collected, so one message lists every problem at once.
            if (IsRfPowering)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.ABORT.ToString());
            }
            else
            {
                // Only the exact text "Heat Up" selects HEAT_UP. "RF Time", "Step Time" and blank
                // all end by TIME.
                var endCondition = StepModeSetPoint == "Heat Up" ? EndByCondition.HEAT_UP : EndByCondition.TIME;
                // Errors accumulate here and are shown joined by CRLF. Any error stops the method
                // before the first device operation.
                var errMsgList = new List<string>();

                //EndByCondition.HEAT_UP
                double electrodeTemperatureSetPoint = string.IsNullOrEmpty(ElectrodeTemperatureSetPoint) ? 0 : ToSetPoint(ElectrodeTemperatureSetPoint);

                // EndByCondition.TIME or EndByCondition.HEATUP
                double rfTimeSetPoint = string.IsNullOrEmpty(RfTimeSetPoint) ? 0 : ToSetPoint(RfTimeSetPoint);

                // RfMode.CONTINUOUS
                double rfPowerSetPoint = string.IsNullOrEmpty(RfPowerSetPoint) ? 0 : ToSetPoint(RfPowerSetPoint);

                // RfMode.PULSING
                double rfFrequencySetPoint = string.IsNullOrEmpty(RfFrequencySetPoint) ? 0 : ToSetPoint(RfFrequencySetPoint);
                double rfDutySetPoint = string.IsNullOrEmpty(RfDutySetPoint) ? 0 : ToSetPoint(RfDutySetPoint);

                // C1/C2
                double rfMatchPositionC1SetPoint = string.IsNullOrEmpty(RfMatchPositionC1SetPoint) ? 0 : ToSetPoint(RfMatchPositionC1SetPoint);
                double rfMatchPositionC2SetPoint = string.IsNullOrEmpty(RfMatchPositionC2SetPoint) ? 0 : ToSetPoint(RfMatchPositionC2SetPoint);

                double criticalElectrodeTemperature = string.IsNullOrEmpty(ManualProcessElectrodeCriticalTemperatureSetPoint) ? 0 : ToSetPoint(ManualProcessElectrodeCriticalTemperatureSetPoint);

                // An unknown mode text leaves the CONTINUOUS default in place but adds an error,
                // so no command is sent with the guessed mode.
                RfMode rfMode = RfMode.CONTINUOUS;
                if (RfModeSetPoint == "Continuous")
                    rfMode = RfMode.CONTINUOUS;
                else if (RfModeSetPoint == "Pulsing")
                    rfMode = RfMode.PULSING;
                else
                {
                    errMsgList.Add(string.Format(Resources.OverviewViewModel_DoRfPower_RFControlMode0IsNotValidShouldSelectFirst, RfModeSetPoint));
                }

                // Match mode follows the same pattern: PRESET is the default, and an unrecognised
                // text adds an error.
                RfMatchModeProcess matchMode = RfMatchModeProcess.PRESET;

                if (RfMatchProcessModeSetPoint == "Preset")
                    matchMode = RfMatchModeProcess.PRESET;
                else if (RfMatchProcessModeSetPoint == "Hold")
                    matchMode = RfMatchModeProcess.HOLD;
                else
                {
                    errMsgList.Add(string.Format("RF match preset mode {0} is not valid", RfMatchProcessModeSetPoint));
                }

                // 工艺时加热盘温度不能大于参数设置栏中设置的值
                if (string.IsNullOrEmpty(ManualProcessElectrodeCriticalTemperatureSetPoint) || double.IsNaN(criticalElectrodeTemperature) ||
                    criticalElectrodeTemperature<=0 || criticalElectrodeTemperature> SCLocal.ProcessConfig.ElectrodeTemperatureCriticalDefault)
                {
                    // The range is open at 0 and closed at the configured default. With a default
                    // of 80, "80" passes and "85" or "0" fails.
                    errMsgList.Add(string.Format("E. critical temperature setpoint {0} is not valid, should be in ({1},{2})", ManualProcessElectrodeCriticalTemperatureSetPoint, 0, SCLocal.ProcessConfig.ElectrodeTemperatureCriticalDefault));
                }

                // 启用如下条件时电极设定温度才有效
                if (endCondition == EndByCondition.HEAT_UP)
                {
                    // The electrode temperature must be positive only for a heat-up end. For a
                    // time end it is sent as parsed, with blank giving 0.
                    if (string.IsNullOrEmpty(ElectrodeTemperatureSetPoint) || double.IsNaN(electrodeTemperatureSetPoint) ||
                        electrodeTemperatureSetPoint <= 0)
                    {
                        errMsgList.Add(string.Format("Electrode temperature setpoint is not valid"));
                    }
                }

                // RF time must be above 0 whatever the end condition, because it is sent with
                // MDO_POWER_ON_RF in both cases.
                if (string.IsNullOrEmpty(RfTimeSetPoint) || double.IsNaN(rfTimeSetPoint) ||
                    rfTimeSetPoint <= 0)
                {
                    errMsgList.Add(string.Format(Resources.OverviewViewModel_DoRfPower_RFPowerOnTime0NotValid, RfTimeSetPoint));
                }

                // Before any RF data has arrived the scale power is unknown, so no power is valid.
                if (string.IsNullOrEmpty(RfPowerSetPoint) || double.IsNaN(rfPowerSetPoint) ||
                    rfPowerSetPoint < 0 ||
                    Rf == null || rfPowerSetPoint > Rf.ScalePower)
                {
                    errMsgList.Add(string.Format(Resources.OverviewViewModel_DoRfPower_Power0IsNotValidShouldBeIn0And1, RfPowerSetPoint, Rf == null ? 0 : Rf.ScalePower));
                }

                // This C1/C2 range check applies when the feature is enabled and the RF data
                // reports MatchMode 0. With no RF data it is skipped.
                if (SCLocal.RfConfig.EnableC1C2Position && Rf != null && Rf.MatchMode == 0)
                {
                    if(string.IsNullOrEmpty(RfMatchPositionC1SetPoint) || double.IsNaN(rfMatchPositionC1SetPoint) ||
                        rfMatchPositionC1SetPoint < 0 ||
                        rfMatchPositionC1SetPoint > 100)
                    {
                        errMsgList.Add(string.Format(Resources.OverviewViewModel_DoRfPower_RFMatchPositionC1Value0IsNotValueShouldBeIn0100, RfMatchPositionC1SetPoint));
                    }

                    if (string.IsNullOrEmpty(RfMatchPositionC2SetPoint) || double.IsNaN(rfMatchPositionC2SetPoint) ||
                        rfMatchPositionC2SetPoint < 0 ||
                        rfMatchPositionC2SetPoint > 100)
                    {
                        errMsgList.Add(string.Format(Resources.OverviewViewModel_DoRfPower_RFMatchPositionC2Value0IsNotValueShouldBeIn0100, RfMatchPositionC2SetPoint));
                    }
                }

                // Frequency, 0 to 1000, and duty, 0 to 100 with both bounds inclusive, are checked
                // only in pulsing mode, since only SET_PULSING sends them.
                if (rfMode == RfMode.PULSING)
                {
                    if (string.IsNullOrEmpty(RfFrequencySetPoint) || double.IsNaN(rfFrequencySetPoint) ||
                        rfFrequencySetPoint < 0 ||
                        rfFrequencySetPoint > 1000)
                    {
                        errMsgList.Add(string.Format(Resources.OverviewViewModel_DoRfPower_Frequency0IsNotValidShouldBeIn0And1000, RfFrequencySetPoint));
                    }

                    if (string.IsNullOrEmpty(RfDutySetPoint) || double.IsNaN(rfDutySetPoint) ||
                        rfDutySetPoint < 0 || rfDutySetPoint > 100)
                    {
                        errMsgList.Add(string.Format(Resources.OverviewViewModel_DoRfPower_Duty0IsNotValidShouldBeIn0And100, RfDutySetPoint));
                    }
                }

                // When the feature is enabled and the chosen match mode is PRESET, C1 and C2 must
                // also lie in 0 to 100, since PRESET sends both positions.
                if (SCLocal.RfConfig.EnableC1C2Position && matchMode == RfMatchModeProcess.PRESET)
                {
                    if (string.IsNullOrEmpty(RfMatchPositionC1SetPoint) || double.IsNaN(rfMatchPositionC1SetPoint) ||
                        rfMatchPositionC1SetPoint < 0 ||
                        rfMatchPositionC1SetPoint > 100)
                    {
                        errMsgList.Add("射频适配位置C1设定值" + RfMatchPositionC1SetPoint + "无效");
                    }

                    if (string.IsNullOrEmpty(RfMatchPositionC2SetPoint) || double.IsNaN(rfMatchPositionC2SetPoint) ||
                        rfMatchPositionC2SetPoint < 0 ||
                        rfMatchPositionC2SetPoint > 100)
                    {
                        errMsgList.Add("射频适配位置C2设定值" + RfMatchPositionC2SetPoint + "无效");
                    }
                }
                
                // Any error stops here before the device receives any command, so a partial
                // configuration is not sent.
                if (errMsgList.Count > 0)
                {
                    MessageBox.Show(string.Join("\r\n",errMsgList));
                    return;
                }

                // Commands go in a fixed order: RF mode, then power settings for that mode, then
                // match mode and positions, and the power-on request last.
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DEVICE_OPERATION.ToString(), HestiaDevice.Rf.ToString(), AITRfOperation.SET_MODE_CONTINUOUS_OR_PULSING.ToString(), rfMode.ToString());

                // 设定射频连续模式的功率
                if (rfMode == RfMode.CONTINUOUS)
                {
                    // Continuous mode sends power only. Pulsing sends power, frequency and duty in
                    // one operation.
                    UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DEVICE_OPERATION.ToString(), HestiaDevice.Rf.ToString(), AITRfOperation.SET_CONTINUOUS_POWER.ToString(), rfPowerSetPoint.ToString());
                }
                else if (rfMode == RfMode.PULSING)
                {
                    // 设定射频脉冲模式的功率、频率与占空比
                    UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DEVICE_OPERATION.ToString(), HestiaDevice.Rf.ToString(),
                        AITRfOperation.SET_PULSING.ToString(), rfPowerSetPoint.ToString(), rfFrequencySetPoint.ToString(), rfDutySetPoint.ToString());
                }

                // PRESET sends the match mode as its int value followed by both positions. HOLD
                // sends only the mode and logs an INFO event that C1 and C2 will not apply.
                if (matchMode == RfMatchModeProcess.PRESET)
                {
                    UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DEVICE_OPERATION.ToString(), HestiaDevice.Rf.ToString(),
                        AITRfOperation.SET_MATCH_MODE_PROCESS.ToString(), (int)RfMatchModeProcess.PRESET);
                    UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DEVICE_OPERATION.ToString(), HestiaDevice.Rf.ToString(),
                        AITRfOperation.SET_MATCH_POSITION_C1.ToString(), rfMatchPositionC1SetPoint.ToString());
                    UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DEVICE_OPERATION.ToString(), HestiaDevice.Rf.ToString(),
                        AITRfOperation.SET_MATCH_POSITION_C2.ToString(), rfMatchPositionC2SetPoint.ToString());
                }
                else
                {
                    UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DEVICE_OPERATION.ToString(), HestiaDevice.Rf.ToString(),
                        AITRfOperation.SET_MATCH_MODE_PROCESS.ToString(), (int)RfMatchModeProcess.HOLD);
                    UiApplication.Instance.EV.Event(Resources.OverviewViewModel_DoRfPower_RFMatchModeNotInManualModeMatchPositionC1C2WillNotBeEffective, EventLevel.INFO);
                }

                // 上电
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.MDO_POWER_ON_RF.ToString(), endCondition.ToString(),
                    rfTimeSetPoint, electrodeTemperatureSetPoint, criticalElectrodeTemperature);
            }
        }
        void DoCyclePurge()
        {
            // Aborts a running purge. While RF is on it shows a message and sends nothing;
            // otherwise it starts CYCLE_PURGE.
            if (IsCyclePurging)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.ABORT.ToString());
            }
            else if (IsRfPowering)
            {
                MessageBox.Show(Resources.OverviewViewModel_DoCyclePurge_RFOnCanNotPurge);
            }
            else UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.CYCLE_PURGE.ToString());
        }
        void DoVent()
        {
            // Vent has no precondition: it aborts while venting and otherwise starts VENT.
            if (IsVenting)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.ABORT.ToString());
            }
            else
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.VENT.ToString());
        }
        void DoPump()
        {
            // Aborts while pumping and starts PUMP when the chamber is ready. Otherwise it stores
            // the pump parameters and reloads config instead of pumping.
            if (IsPumping)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.ABORT.ToString());
            }
            else if (IsPumpingOkForProcess)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.PUMP.ToString());
            }
            else
            {
                double basePressureSetPoint = string.IsNullOrEmpty(BasePressureSetPoint) ? 0 : ToSetPoint(BasePressureSetPoint);
                // Blank or unparsable text gives 0 or NaN and is rejected. The valid range is
                // strictly between 0.01 and 1000, so 0.01 and 1000 themselves fail.
                if (double.IsNaN(basePressureSetPoint) || basePressureSetPoint <= 1e-2 || basePressureSetPoint >= 1000)
                {
                    MessageBox.Show(string.Format(Resources.OverviewViewModel_DoPump_BasePressure0IsNotValidShouldBeIn0And1000, basePressureSetPoint));
                    return;
                }

                double pumpLimitSetPoint = string.IsNullOrEmpty(PumpLimitSetPoint) ? 0 : ToSetPoint(PumpLimitSetPoint);
                // The pump time limit uses the same lower bound with an exclusive upper bound of
                // 1200, so 1199.9 passes and 1200 fails.
                if (double.IsNaN(pumpLimitSetPoint) || pumpLimitSetPoint <= 1e-2 || pumpLimitSetPoint >= 1200)
                {
                    MessageBox.Show(string.Format(Resources.OverviewViewModel_DoPump_PumpLimitPressure0IsNotValidShouldBeIn0And1000, pumpLimitSetPoint));
                    return;
                }

                // Both values are written under the same config keys the constructor read, and
                // LOAD_CONFIG is sent only after both writes.
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.OPERATION_MODULE_INIT_DATA.ToString(), "System_PumpBasePressure", basePressureSetPoint);
                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.OPERATION_MODULE_INIT_DATA.ToString(), "System_PumpTimeLimit", pumpLimitSetPoint);

                UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.LOAD_CONFIG.ToString());
            }
        }

        void SelectRecipe(object param)
        {
            // Lists XML recipes for all modules, with false as the second argument, and owns the
            // dialog by the main window so it stays modal over it.
            RecipeSelectDialog dlg = new RecipeSelectDialog(WcfClient.Instance.Recipe.GetXmlRecipeList(ModuleName.ALL, false));
            dlg.Owner = App.Current.MainWindow;

            // ShowDialog returns a nullable bool, so cancel and close both leave the current
            // selection unchanged.
            if(dlg.ShowDialog() == true)
            {
                SelectedRecipeName = dlg.SelectedRecipe;
                InvokePropertyChanged("SelectedRecipeName");
            }
        }

        void RunRecipe(object param)
        {
            // Does nothing without a selected recipe, which matches IsEnableStartRecipe.
            if (string.IsNullOrEmpty(SelectedRecipeName))
                return;

            // A null lot barcode is replaced by "" so START_RECIPE always gets a string as its
            // second argument.
            LotBarcodeInputText = LotBarcodeInputText ?? "";

            WcfClient.Instance.InvokeService_DoOperation(RtOperation.START_RECIPE.ToString(), SelectedRecipeName, LotBarcodeInputText);
        }

        void SkipRecipe(object param)
        {
            // Skipping and aborting both ask for Yes or No first and send their operation only on
            // Yes.
            if(MessageBox.Show(Resources.OverviewViewModel_SkipRecipe_SkipToNextStep, "JetPlasma", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                WcfClient.Instance.InvokeService_DoOperation(RtOperation.SKIP_TO_NEXT_STEP.ToString());
            }
        }

        void AbortRecipe(object param)
        {
            if (MessageBox.Show(Resources.OverviewViewModel_AbortRecipe_DoYouWantToStopCurrentRecipeRunning, "JetPlasma", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                WcfClient.Instance.InvokeService_DoOperation(RtOperation.STOP_RECIPE.ToString());
        }

        void RecipeBarcodeInputChanged(object param)
        {
            string recipeBarcode = param as string;

            // Empty scan input clears the selection. Otherwise the recipe name comes from the
            // lookup for that barcode across all modules.
            if (string.IsNullOrEmpty(recipeBarcode))
            {
                SelectedRecipeName = "";
                return;
            }

            SelectedRecipeName = WcfClient.Instance.Recipe.GetRecipeByBarcode(ModuleName.ALL, recipeBarcode);
            InvokePropertyChanged("SelectedRecipeName");
        }

        void LotBarcodeInputChanged(object param)
        {
            string lotBarcode = param as string;
            // Empty lot input clears the selected recipe, not the lot text, so the last lot
            // barcode and its five parts stay as they were.
            if(string.IsNullOrEmpty(lotBarcode))
            {
                SelectedRecipeName = "";
                return;
            }

            // The five BarcodeN getters split this text on each read, so all five are notified
            // after it changes.
            LotBarcodeInputText = lotBarcode;
            InvokePropertyChanged("Barcode1");
            InvokePropertyChanged("Barcode2");
            InvokePropertyChanged("Barcode3");
            InvokePropertyChanged("Barcode4");
            InvokePropertyChanged("Barcode5");
        }

        void OpenLid(object param)
        {
            // Lid commands reuse DeviceOperation with a two-entry array of device and operation,
            // which meets its minimum length of two.
            DeviceOperation(new object[] { HestiaDevice.ChamberDoorLid.ToString(), AITLidOperation.OpenLid.ToString() });
        }
        void CloseLid(object param)
        {
            DeviceOperation(new object[] { HestiaDevice.ChamberDoorLid.ToString(), AITLidOperation.CloseLid.ToString() });
        }
    }
}
