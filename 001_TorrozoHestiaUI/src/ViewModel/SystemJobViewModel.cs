/*
 * Backs the system job screen. Device and state values arrive in properties tagged with
 * Subscription, each a key plus a scope such as "Device.System", "System", "Platform" or
 * "Chamber", and computed read-only properties turn them into texts, colors, visibilities and
 * enabled flags. While IsAutoMode is true, assigning MFC, RF, booster pump, throttle valve or
 * recipe-step data copies its setpoints into string setpoint fields and announces each by name;
 * when the _trigChangeToAuto trigger fires on a mode assignment, all those fields are blanked.
 * Commands send named RtOperation requests through Singleton<UiApplication>.Instance.WCF, and
 * InvokeBeforeUpdateProperty recomputes the config-driven row heights and visibilities from
 * SCLocal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using Torrozo.Core.Common;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.UI.Dialog;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.ViewModel;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;
using Torrozo.Hestia.UI.Views.Control;
using System.Xml.Serialization;
using Torrozo.Core.Equipment.MagazineDefine;


namespace Torrozo.Hestia.UI.ViewModel
{
    /// <summary>
    /// Most derived properties are recomputed on every read from the latest assigned values. The
    /// state kept between reads is held by the blink color fields and _trigChangeToAuto.
    /// </summary>
    internal class SystemJobViewModel : TMViewModelBase
    {
        /// <summary>
        /// Starts as an empty AITLidData, so the door visibilities, IsEnableOpenLid,
        /// IsEnableCloseLid and IsLidOpen can read it before any lid data has been assigned.
        /// </summary>
        private AITLidData _chamberDoorLid = new AITLidData();
        public ICommand TmRecipeSelectCommand { get; set; }
        public ICommand JobAutoCommand { get; set; }
        public ICommand JobManualCommand { get; set; }
        public ICommand JobStartCommand { get; set; }
        public ICommand JobStopCommand { get; set; }
        public ICommand JobAbortCommand { get; set; }
        public ICommand PmRecipeSelectCommand { get; set; }
        public ICommand PmOnlineCommand { get; set; }
        public ICommand PmOfflineCommand { get; set; }
        public ICommand SetMaterialClearedCommand { get; set; }
        public ICommand SetInitializeCommand { get; set; }

        /// <summary>
        /// Each Subscription tag pairs a device or state key with a scope string. The valve
        /// properties are plain stores with no logic in their setters.
        /// </summary>
        [Subscription(HestiaDevice.GasLine1, "Device.System")]
        public AITValveData GP1Valve { get; set; }
        
        [Subscription(HestiaDevice.GasLine2, "Device.System")]
        public AITValveData GP2Valve { get; set; }
        
        [Subscription(HestiaDevice.GasLine3, "Device.System")]
        public AITValveData GP3Valve { get; set; }
        
        [Subscription(HestiaDevice.GasLine4, "Device.System")]
        public AITValveData GP4Valve { get; set; }
        public AITValveData GP5Valve { get; set; }

        [Subscription(HestiaDevice.ChamberPurgeValve, "Device.System")]
        public AITValveData ChamberPurgeValve { get; set; }
        
        [Subscription(HestiaDevice.VentValve, "Device.System")]
        public AITValveData VentValve { get; set; }
        
        [Subscription(HestiaDevice.ChamberPumpValve, "Device.System")]
        public AITValveData ChamberPumpValve { get; set; }
        
        /// <summary>
        /// Stores the data and, only in auto mode, copies SetPoint into Mfc1SetPoint with one
        /// decimal (12.34 becomes "12.3") and raises that change by name. In manual mode
        /// Mfc1SetPoint keeps whatever was last put there, so incoming data does not overwrite it.
        /// In auto mode a null value throws when SetPoint is read.
        /// </summary>
        [Subscription(HestiaDevice.MFC1, "Device.System")]
        public AITMfcData GP1Mfc
        {
            get => _mfc1;
            set
            {
                _mfc1 = value;
                if (IsAutoMode)
                {
                    Mfc1SetPoint = _mfc1.SetPoint.ToString("F1");
                    InvokePropertyChanged("Mfc1SetPoint");
                }
            }
        }
        
        /// <summary>
        /// Same pattern as GP1Mfc, feeding Mfc2SetPoint; GP3Mfc and GP4Mfc below feed Mfc3SetPoint
        /// and Mfc4SetPoint the same way.
        /// </summary>
        [Subscription(HestiaDevice.MFC2, "Device.System")]
        public AITMfcData GP2Mfc
        {
            get => _mfc2; 
            set
            {
                _mfc2 = value;
                if (IsAutoMode)
                {
                    Mfc2SetPoint = _mfc2.SetPoint.ToString("F1");
                    InvokePropertyChanged("Mfc2SetPoint");
                }
            }
        }
        
        [Subscription(HestiaDevice.MFC3, "Device.System")]
        public AITMfcData GP3Mfc 
        { 
            get => _mfc3; 
            set
            {
                _mfc3 = value;
                if (IsAutoMode)
                {
                    Mfc3SetPoint = _mfc3.SetPoint.ToString("F1");
                    InvokePropertyChanged("Mfc3SetPoint");
                }
            }
        }

        [Subscription(HestiaDevice.MFC4, "Device.System")]
        public AITMfcData GP4Mfc
        {
            get => _mfc4;
            set
            {
                _mfc4 = value;
                if (IsAutoMode)
                {
                    Mfc4SetPoint = _mfc4.SetPoint.ToString("F1");
                    InvokePropertyChanged("Mfc4SetPoint");
                }
            }
        }


        [Subscription(HestiaDevice.PressureMeter, "Device.System")]
        public AITPressureMeterData ChamberPressure { get; set; }
        
        /// <summary>
        /// In auto mode copies five numeric setpoints with no decimals (250.6 becomes "251") and
        /// the work mode into their strings, announcing each by name. WorkMode 1 shows
        /// "Continuous", and every other value, including 0, shows "Pulsing".
        /// </summary>
        [Subscription(HestiaDevice.RF1, "Device.System")]
        public AITRfData Rf
        {
            get => _rf;
            set
            {
                _rf = value;
                if (IsAutoMode)
                {
                    RfPowerSetPoint = _rf.PowerSetPoint.ToString("F0");
                    InvokePropertyChanged("RfPowerSetPoint");

                    RfDutySetPoint = _rf.DutySetPoint.ToString("F0");
                    InvokePropertyChanged("RfDutySetPoint");

                    RfFrequencySetPoint = _rf.FrequencySetPoint.ToString("F0");
                    InvokePropertyChanged("RfFrequencySetPoint");

                    RfMatchPositionC1SetPoint = _rf.MatchPositionC1SetPoint.ToString("F0");
                    InvokePropertyChanged("RfMatchPositionC1SetPoint");

                    RfMatchPositionC2SetPoint = _rf.MatchPositionC2SetPoint.ToString("F0");
                    InvokePropertyChanged("RfMatchPositionC2SetPoint");

                    RfModeSetPoint = _rf.WorkMode == 1 ? "Continuous" : "Pulsing";
                    InvokePropertyChanged("RfModeSetPoint");
                }
            }
        }
        
        [Subscription(HestiaDevice.Pump, "Device.System")]
        public AITPumpData Pump { get; set; }

        /// <summary>
        /// Has no Subscription tag, so it changes only when something assigns it. In auto mode its
        /// PressureSetPoint is copied with no decimals into BoostPumpPressureSetPoint.
        /// </summary>
        public AITBoostPumpData BoostPump
        {
            get => _boost;
            set
            {
                _boost = value;
                if (IsAutoMode)
                {
                    BoostPumpPressureSetPoint = _boost.PressureSetPoint.ToString("F0");
                    InvokePropertyChanged("BoostPumpPressureSetPoint");
                }
            }
        }
        
        /// <summary>
        /// Also untagged. In auto mode it copies TextMode as it is, plus the position and pressure
        /// setpoints with no decimals; TvText and TvTextBackground read it too.
        /// </summary>
        public AITThrottleValveData Tv 
        { 
            get => _tv; 
            set
            {
                _tv = value;
                if (IsAutoMode)
                {
                    ThrottleValveModeSetPoint = _tv.TextMode;
                    InvokePropertyChanged("ThrottleValveModeSetPoint");
                    ThrottleValvePositionSetPoint = _tv.PositionSetPoint.ToString("F0");
                    InvokePropertyChanged("ThrottleValvePositionSetPoint");
                    ThrottleValvePressureSetPoint = _tv.PressureSetPoint.ToString("F0");
                    InvokePropertyChanged("ThrottleValvePressureSetPoint");
                }
            } 
        }

        /// <summary>
        /// Set in InvokeBeforeUpdateProperty: 36 and Visible when SCLocal enables the throttle
        /// valve, otherwise 0 and Hidden, so the row takes no height.
        /// </summary>
        public double TvHeight { get; set; }
        public Visibility TvVisible { get; set; }


        [Subscription(HestiaDevice.SensorChamberDoorCloseInterLockUp, "Device.System")]
        public AITSensorData SensorChamberDoorCloseInterlockValue { get; set; }

        [Subscription(HestiaDevice.CDASensor, "Device.System")]
        public AITSensorData CDASensor { get; set; }

        /// <summary>
        /// The door properties dereference this without a null check, so it has to stay non-null.
        /// </summary>
        [Subscription(HestiaDevice.Lid, "Device.System")]
        public AITLidData ChamberDoorLid { get => _chamberDoorLid;
            set => _chamberDoorLid = value;
        }
        
        [Subscription(StateData.JobStartTime, "System")]
        public string JobStartTime { get; set; }        
        
        [Subscription(StateData.JobStopTime, "System")]
        public string JobStopTime { get; set; }

        [Subscription(StateData.JobProcessCount, "System")]
        public int IntegerJobProcessCount { get; set; }

        public string JobProcessCount => IntegerJobProcessCount.ToString();

        [Subscription(StateData.IsTmOnline, "Platform")]
        public bool IsTmOnline { get; set; }

        [Subscription(StateData.IsPmOnline, "Chamber")]
        public bool IsPmOnline { get; set; }

        /// <summary>
        /// One flag per position for each scheduler stage; this class only stores them.
        /// </summary>
        [Subscription(StateData.SchedulerLoadStationInSubstrate, "System")]
        public bool[] SchedulerLoadStationInSubstrate { get; set; }

        [Subscription(StateData.SchedulerRailInSubstrate, "System")]
        public bool[] SchedulerRailInSubstrate { get; set; }

        [Subscription(StateData.SchedulerPmSubstrate, "System")]
        public bool[] SchedulerPmSubstrate { get; set; }

        [Subscription(StateData.SchedulerRailOutSubstrate, "System")]
        public bool[] SchedulerRailOutSubstrate { get; set; }

        [Subscription(StateData.SchedulerLoadStationOutSubstrate, "System")]
        public bool[] SchedulerLoadStationOutSubstrate { get; set; }

        [Subscription(StateData.ProcessStatus, "System")]
        public string ProcessStatus { get; set; }

        [Subscription(StateData.RecipeStepTimeElapsed, "System")]
        public string RecipeStepTimeElapsed { get; set; }

        [Subscription(StateData.RecipeStepTimeSetPoint, "System")]
        public string RecipeStepTimeSetPoint { get; set; }

        /// <summary>
        /// In auto mode the step's electrode temperature is copied verbatim into
        /// ElectrodeTemperatureSetPoint. RecipeStepRfTimeSetPoint below does the same for
        /// RfTimeSetPoint.
        /// </summary>
        [Subscription(StateData.RecipeStepElectrodeTemperatureSetPoint, "System")]
        public string RecipeStepElectrodeTempSetPoint 
        { 
            get => _recipeStepElectrodeTempSetPoint; 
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
        
        [Subscription(StateData.RecipeStepRfTimeSetPoint, "System")]
        public string RecipeStepRfTimeSetPoint 
        { 
            get => _recipeStepRfTimeSetPoint;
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
        
        /// <summary>
        /// Each assignment feeds the new mode to _trigChangeToAuto.CLK and reads Q straight away.
        /// When Q is set, every setpoint string, including Mfc5SetPoint and StepModeSetPoint, is
        /// blanked and announced by name. This clears earlier entries before the auto-mode setters
        /// refill them from later device data.
        /// </summary>
        [Subscription(StateData.IsAutoMode, "System")]
        public bool IsAutoMode
        {
            get => _isAutoMode;
            set
            {
                _isAutoMode = value;
                _trigChangeToAuto.CLK = _isAutoMode;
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

        public bool IsManualMode => !IsAutoMode;

        /// <summary>
        /// False whenever RF data exists with MatchMode 1. Otherwise, including when Rf is null, it
        /// follows IsManualMode.
        /// </summary>
        public bool IsMatchPositionInputEnabled
        {
            get
            {
                if(Rf != null && Rf.MatchMode==1) return false; return IsManualMode;
            }
        }

        [Subscription(StateData.RecipeStepNo, "System")]
        public int RecipeStepNo { get; set; }

        /// <summary>
        /// In auto mode maps the mode to a label: 2 gives "Heat Up", 0 gives "RF Time", and any
        /// other number, such as 1 or 5, gives "Step Time". RecipeStepModeDisplay uses the same
        /// mapping with " Mode" appended.
        /// </summary>
        [Subscription(StateData.RecipeStepMode, "System")]
        public int RecipeStepMode
        {
            get => _recipeStepMode;
            set
            {
                _recipeStepMode = value;
                if (IsAutoMode)
                {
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
        /// Empty when there is no throttle valve data or SCLocal disables the valve. Otherwise it
        /// is the position feedback rounded to a whole percent, so 42.7 gives "43%".
        /// </summary>
        public string TvText
        {
            get
            {
                if (Tv == null || !SCLocal.PressureControlConfig.EnableThrottleValve) return "";
                return string.Format("{0}%", Tv.PositionFeedback.ToString("F0"));
            }
        }
        
        /// <summary>
        /// Returns color names as strings: "Transparent" under the same conditions that make TvText
        /// empty, "Green" for State 1 and "Red" for any other state.
        /// </summary>
        public string TvTextBackground {
            get
            {
                if (Tv == null || !SCLocal.PressureControlConfig.EnableThrottleValve) return "Transparent";
                return Tv.State == 1 ? "Green" : "Red";
            }
        }

        /// <summary>
        /// Exactly one of the three door visibilities is Visible, unless the lid reports both open
        /// and closed. In that case close and open both show and unknown is hidden.
        /// </summary>
        public Visibility DoorCloseVisibility => ChamberDoorLid.IsClose ? Visibility.Visible : Visibility.Hidden;
        public Visibility DoorOpenVisibility => ChamberDoorLid.IsOpen ? Visibility.Visible : Visibility.Hidden;
        public Visibility DoorUnknownVisibility => ChamberDoorLid.IsClose || ChamberDoorLid.IsOpen ? Visibility.Hidden : Visibility.Visible;
        public double ElectrodeTemperatureFeedback => 0;
        /// <summary>
        /// Each sensor marker shows only once its data has been assigned, that is, once the value
        /// is not null.
        /// </summary>
        public bool IsSensorRailInLeft1Visible => SensorRailInLeft1 != null;
        public bool IsSensorRailInRight1Visible => SensorRailInRight1 != null;
        public bool IsSensorLoadStationInMagazine1Visible => SensorLoadStationInMagazine1 != null;
        public bool IsSensorRailOutLeft1Visible => SensorRailOutLeft1 != null;
        public bool IsSensorRailOutStop1Visible => SensorRailOutStop1 != null;
        public bool IsSensorRailOutRight1Visible => SensorRailOutRight1 != null;
        public bool IsSensorLoadStationOutMagazine1Visible => SensorLoadStationOutMagazine1 != null;
        
        public bool EnableElectrodeTemperatureSetPoint => IsManualMode;

        public bool EnableRfTimeSetPoint => IsManualMode;
        
        /// <summary>
        /// The lid buttons need manual mode and are disabled for the state the lid already reports.
        /// A closed lid enables only Open, an open lid enables only Close, and a lid reporting
        /// neither enables both.
        /// </summary>
        public bool IsEnableOpenLid => !ChamberDoorLid.IsOpen && !IsAutoMode;
        public bool IsEnableCloseLid => !ChamberDoorLid.IsClose && !IsAutoMode;

        /// <summary>
        /// True only when the config flag equals true; any other value makes the right thermocouple
        /// the control one.
        /// </summary>
        public bool IsLeftTcAsControlTc => SCLocal.CoolingConfig.EnableElectrodeTcLeftAsControlTc == true;

        public bool IsRightTcAsControlTc => !IsLeftTcAsControlTc;

        public bool IsEnableRecipeScan => IsAutoMode && !IsProcessing;

        public bool IsEnableLotScan => IsAutoMode && !IsProcessing;

        /// <summary>
        /// Needs auto mode, no processing, and either barcode mode off or recipe selection allowed
        /// during auto run.
        /// </summary>
        public bool IsEnableSelectRecipe => IsAutoMode && !IsProcessing && (!SCLocal.BarcodeConfig.EnableBarcode || SCLocal.BarcodeConfig.EnableSelectRecipeInAutoRun);

        /// <summary>
        /// Start also needs a non-empty SelectedRecipeName. Next step and stop are the reverse:
        /// they are allowed only while processing in auto mode.
        /// </summary>
        public bool IsEnableStartRecipe => IsAutoMode && !string.IsNullOrEmpty(SelectedRecipeName) && !IsProcessing;

        public bool IsEnableNextStep => IsAutoMode && IsProcessing;

        public bool IsEnableStopRecipe => IsAutoMode && IsProcessing;

        public bool IsBarcodeEnabled { get; set; }
        public bool IsRfPowerOn => Rf != null && Rf.IsRfOn;
        public bool SensorValue => false;
        public bool IsManualButtonEnabled => IsAutoMode;
        public bool IsAutoButtonEnabled => !IsAutoMode;
        /// <summary>
        /// PMStatus is compared with PMState members after casting. RecipeStepNoDisplay shows the
        /// step number only in the Process state, so step 3 reads "3" there and "--" in PreProcess.
        /// </summary>
        public bool IsPumping => PMStatus == (int) PMState.IsPumping;
        public string RecipeStepNoDisplay => PMStatus == (int) PMState.Process ? RecipeStepNo.ToString() : "--";

        public string RecipeStepModeDisplay
        {
            get
            {
                if (PMStatus != (int) PMState.Process) return "--";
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
        /// Blinks by side effect: each read while pumping swaps the stored color between "#95B3D7"
        /// and "Blue". Starting from "CadetBlue", the first read gives "#95B3D7", the second "Blue"
        /// and the third "#95B3D7" again, and any read advances it, not only a repaint. When not
        /// pumping, the stored phase is kept and the result is "#00C900" if pumping is ready for
        /// process, otherwise "CadetBlue".
        /// </summary>
        public string PumpButtonBackground
        {
            get
            {
                if (IsPumping)
                {
                    _pumpButtonBackground = _pumpButtonBackground == "#95B3D7" ? "Blue" : "#95B3D7";
                    return _pumpButtonBackground;
                }
                else
                {
                    if (IsPumpingOkForProcess) return "#00C900";
                    else return "CadetBlue";
                }
            }
        }

        public bool IsGasFlowing => PMStatus == (int) PMState.IsFlow;

        /// <summary>
        /// Same blinking scheme as PumpButtonBackground, driven by the IsFlow state and the
        /// gas-flow ready flag.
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
                else
                {
                    if (IsGasFlowingOkForProcess) return "#00C900";
                    else return "CadetBlue";
                }
            }
        }

        public bool IsCooling => true;

        /// <summary>
        /// Blinks the same way; because IsCooling returns true, every read swaps the color.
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
                else
                {
                    if (IsCoolingOkForProcess) return "#00C900";
                    else return "CadetBlue";
                }
            }
        }

        public bool IsRfPowering => PMStatus == (int) PMState.IsRfPower;

        /// <summary>
        /// RF power, cycle purge and vent blink only in their own PMStatus state. Otherwise they
        /// return "CadetBlue", since they have no ready color.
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

        public bool IsCyclePurging => PMStatus == (int) PMState.CyclePurge;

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

        public bool IsVenting => PMStatus == (int) PMState.Vent;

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

        /// <summary>
        /// Processing covers three states: PreProcess, Process and ProcessDone. The recipe scan,
        /// select, start, next-step and stop flags, and RecipeStatusBackground, all depend on it.
        /// </summary>
        public bool IsProcessing => PMStatus == (int) PMState.PreProcess || PMStatus == (int) PMState.Process || PMStatus == (int) PMState.ProcessDone;

        public Visibility RfPowerOnChamberVisibility => IsRfPowerOn ? Visibility.Visible : Visibility.Hidden;
        public Visibility BoostPumpVisibility { get; set; }
        public bool IsRfPowerOnEnabled => !IsRfPowerOn;
        public bool IsRfPowerOffEnabled => IsRfPowerOn;

        /// <summary>
        /// The label comes from the application resource "GlobalLableChamberStatus". The status int
        /// is cast to PMState, so a number with no matching member prints as the number itself.
        /// </summary>
        public string ChamberStatus => $"{Application.Current.Resources["GlobalLableChamberStatus"]} : {(PMState) PMStatus}";

        /// <summary>
        /// Red for Error, blue for Idle, and light green for every other state, including numbers
        /// outside PMState.
        /// </summary>
        public Brush ChamberStatusBkColor
        {
            get
            {
                switch ((PMState) PMStatus)
                {
                    case PMState.Error:
                        return Brushes.Red; 
                    case PMState.Idle:
                        return Brushes.Blue;  
                    default:
                        return Brushes.LightGreen;
                }
            }
        }

        public Brush ChamberStatusForeColor
        {
            get
            {
                return Brushes.Black;
            }
        }

        public double RfReflectPower { get; set; }
        public double RfForwardPower { get; set; }

        /// <summary>
        /// Builds a new three-item array on every read: the RF1 device name, the RfOnOff operation
        /// name and "true". The off parameter below differs only in "false".
        /// </summary>
        public object[] RfPowerOnCommandParameter => new object[]
            {
                HestiaDevice.RF1.ToString(),
                AITRfOperation.RfOnOff.ToString(),
                "true"
            }
            ;

        public object[] RfPowerOffCommandParameter => new object[]
        {
            HestiaDevice.RF1.ToString(),
            AITRfOperation.RfOnOff.ToString(),
            "false"
        };

        /// <summary>
        /// Barcode mode swaps the rows. With it on, the lot and recipe barcode rows are 35 high and
        /// the data log row is 0; with it off, it is the reverse.
        /// </summary>
        public double LotBarcodeHeight => IsBarcodeEnabled ? 35 : 0;
        public double DataLogHeight => IsBarcodeEnabled ? 0 : 35;
        public double RecipeBarcodeHeight => IsBarcodeEnabled ? 35 : 0;

        /// <summary>
        /// Barcode1 to Barcode5 split LotBarcodeInputText on '/' and return the field at their
        /// position, or "" when there are too few fields. "L1/L2/L3" gives "L1", "L2", "L3", then
        /// "" twice, and "L1//L3" leaves Barcode2 empty. Fields past the fifth are not exposed.
        /// </summary>
        public string Barcode1
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText)) return "";
                string[] splitted = LotBarcodeInputText.Split('/');
                if (splitted.Length==0) return "";
                else return splitted[0];
            }
        }

        public string Barcode2 {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText)) return "";
                string[] splitted = LotBarcodeInputText.Split('/');
                if (splitted.Length <= 1) return "";
                else return splitted[1];
            }
        }
        public string Barcode3
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText)) return "";
                string[] splitted = LotBarcodeInputText.Split('/');
                if (splitted.Length <= 2) return "";
                else return splitted[2];
            }
        }
        public string Barcode4
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText)) return "";
                string[] splitted = LotBarcodeInputText.Split('/');
                if (splitted.Length <= 3) return "";
                else return splitted[3];
            }
        }
        public string Barcode5
        {
            get
            {
                if (string.IsNullOrEmpty(LotBarcodeInputText)) return "";
                string[] splitted = LotBarcodeInputText.Split('/');
                if (splitted.Length <= 4) return "";
                else return splitted[4]; 
            }
        }

        /// <summary>
        /// The lengths and count are copied from SCLocal.BarcodeConfig in
        /// InvokeBeforeUpdateProperty; the input texts are only stored here.
        /// </summary>
        public string RecipeBarcodeInputText { get; set; }
        public int RecipeBarcodeLength { get; set; }
        public string LotBarcodeInputText { get; set; }
        public int LotBarcodeLength { get; set; }
        public int LotBarcodeMaxCount { get; set; }

        [IgnorePropertyChange] public string BasePressureSetPoint { get; set; }

        [IgnorePropertyChange] public string PumpLimitSetPoint { get; set; }

        [IgnorePropertyChange] public string ManualProcessElectrodeCriticalTemperatureSetPoint { get; set; }

        /// <summary>
        /// From here down to Mfc5SetPoint, each string is written by an auto-mode setter or blanked
        /// by IsAutoMode, and those places raise the change by name. Mfc5SetPoint is only ever
        /// blanked.
        /// </summary>
        [IgnorePropertyChange] public string StepModeSetPoint { get => _stepModeSetPoint; set => _stepModeSetPoint = value; }

        [IgnorePropertyChange] public string ElectrodeTemperatureSetPoint { get; set; }

        [IgnorePropertyChange] public string ThrottleValveModeSetPoint { get; set; }

        [IgnorePropertyChange] public string ThrottleValvePositionSetPoint { get; set; }

        [IgnorePropertyChange] public string ThrottleValvePressureSetPoint { get; set; }

        [IgnorePropertyChange] public string BoostPumpPressureSetPoint { get; set; }

        [IgnorePropertyChange] public string RfTimeSetPoint { get; set; }

        [IgnorePropertyChange] public string RfModeSetPoint { get => _rfModeSetPoint; set => _rfModeSetPoint = value; }

        [IgnorePropertyChange] public string RfPowerSetPoint { get; set; }

        [IgnorePropertyChange] public string RfFrequencySetPoint { get; set; }

        [IgnorePropertyChange] public string RfDutySetPoint { get; set; }

        [IgnorePropertyChange] public string RfMatchPositionC1SetPoint { get; set; }

        [IgnorePropertyChange] public string RfMatchPositionC2SetPoint { get; set; }

        [IgnorePropertyChange] public string Mfc1SetPoint { get; set; }

        [IgnorePropertyChange] public string Mfc2SetPoint { get; set; }

        [IgnorePropertyChange] public string Mfc3SetPoint { get; set; }

        [IgnorePropertyChange] public string Mfc4SetPoint { get; set; }

        [IgnorePropertyChange] public string Mfc5SetPoint { get; set; }


        [IgnorePropertyChange]public string SelectedRecipeName { get; set; }
        

        public string RecipeStatusBackground => IsProcessing ? "Green" : "Blue";

        /// <summary>
        /// Row heights and visibilities for the five gas lines, set to 36 and Visible or 0 and
        /// Hidden from SCLocal.GasLineConfig on each InvokeBeforeUpdateProperty.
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

        /// <summary>
        /// The RF row heights are 36 or 0 from the pulsing, C1/C2 position and reflect power flags
        /// in SCLocal.RfConfig.
        /// </summary>
        public double RFPulsingHeight { get; set; }

        public double RFReflectHeight { get; set; }

        public double RFC1C2Height { get; set; }
        
        public double BoostPumpHeight { get; set; }

        public ObservableCollection<string> RFModeItems { get; set; }
        /// <summary>
        /// Recomputed only in InvokeBeforeUpdateProperty, so it reflects IsManualMode as of the
        /// last refresh: pulsing must be enabled and auto mode off.
        /// </summary>
        public bool IsRFModeSelectable { get; set; }

        public bool IsFullControlPermission { get; set; }
        /// <summary>
        /// Device controls need both SCLocal test mode and IsFullControlPermission; if either is
        /// false, they are disabled.
        /// </summary>
        public bool EnableDeviceControl => SCLocal.System.IsTestMode && IsFullControlPermission;

        

        private bool _isAutoMode;
        /// <summary>
        /// Trigger fed from IsAutoMode's setter. Its Q output, read right after CLK is set, decides
        /// when the setpoint strings are blanked.
        /// </summary>
        private R_TRIG _trigChangeToAuto = new R_TRIG();
        private AITMfcData _mfc1;
        private AITMfcData _mfc2;
        private AITMfcData _mfc3;
        private AITMfcData _mfc4;
        private AITRfData _rf;
        private AITBoostPumpData _boost;
        private AITThrottleValveData _tv;
        private string _recipeStepElectrodeTempSetPoint;
        private string _recipeStepRfTimeSetPoint;
        /// <summary>
        /// Each blink field holds the color its button getter last returned, so the next read can
        /// flip it. All of them start as "CadetBlue".
        /// </summary>
        private string _pumpButtonBackground = "CadetBlue";
        private string _gasFlowButtonBackground = "CadetBlue";
        private string _coolingButtonBackground = "CadetBlue";
        private string _rfPowerButtonBackground = "CadetBlue";
        private string _cyclePurgeButtonBackground = "CadetBlue";
        private string _ventButtonBackground = "CadetBlue";
        private string _stepModeSetPoint = "";
        private int _recipeStepMode;
        private string _rfModeSetPoint;
        
        #region 以下用作显示atm状态

        /// <summary>
        /// Cylinder states of the rail and push bar actuators, stored for display with no logic
        /// attached.
        /// </summary>
        [Subscription(HestiaDevice.RailInUpDown, "Device.System")]
        public AITCylinderData RailInUpDown { get;  set; }

        [Subscription(HestiaDevice.RailInLeftRight, "Device.System")]
        public AITCylinderData RailInLeftRight { get;  set; }

        [Subscription(HestiaDevice.RailOutUpDown, "Device.System")]
        public AITCylinderData RailOutUpDown { get;  set; }

        [Subscription(HestiaDevice.RailOutLeftRight, "Device.System")]
        public AITCylinderData RailOutLeftRight { get;  set; }

        [Subscription(HestiaDevice.PushBarChamberUpDown, "Device.System")]
        public AITCylinderData PushBarChamberUpDown { get;  set; }

        [Subscription(HestiaDevice.PushBarOutUpDown, "Device.System")]
        public AITCylinderData PushBarOutUpDown { get;  set; }

        [Subscription(HestiaDevice.PushBarOutLeftRight, "Device.System")]
        public AITCylinderData PushBarOutLeftRight { get;  set; }

        // load station in 
        [Subscription(HestiaDevice.SensorRailInLeft4, "Device.System")]
        public AITSensorData SensorRailInLeft4 { get;  set; }

        [Subscription(HestiaDevice.SensorRailInRight4, "Device.System")]
        public AITSensorData SensorRailInRight4 { get;  set; }

        [Subscription(HestiaDevice.SensorRailInLeft3, "Device.System")]
        public AITSensorData SensorRailInLeft3 { get;  set; }

        [Subscription(HestiaDevice.SensorRailInRight3, "Device.System")]
        public AITSensorData SensorRailInRight3 { get;  set; }

        [Subscription(HestiaDevice.SensorRailInLeft2, "Device.System")]
        public AITSensorData SensorRailInLeft2 { get;  set; }

        [Subscription(HestiaDevice.SensorRailInRight2, "Device.System")]
        public AITSensorData SensorRailInRight2 { get;  set; }

        /// <summary>
        /// Of the rail and magazine sensors, only the position-1 ones are checked by the
        /// Is...1Visible flags; positions 2 to 4 are only stored.
        /// </summary>
        [Subscription(HestiaDevice.SensorRailInLeft1, "Device.System")]
        public AITSensorData SensorRailInLeft1 { get;  set; }

        [Subscription(HestiaDevice.SensorRailInRight1, "Device.System")]
        public AITSensorData SensorRailInRight1 { get;  set; }

        [Subscription(HestiaDevice.SensorLoadStationInMagazine4, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine4 { get;  set; }

        [Subscription(HestiaDevice.SensorLoadStationInMagazine3, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine3 { get;  set; }

        [Subscription(HestiaDevice.SensorLoadStationInMagazine2, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine2 { get;  set; }

        [Subscription(HestiaDevice.SensorLoadStationInMagazine1, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine1 { get;  set; }

        //rail out
        [Subscription(HestiaDevice.SensorRailOutLeft4, "Device.System")]
        public AITSensorData SensorRailOutLeft4 { get;  set; }

        [Subscription(HestiaDevice.SensorRailOutStop4, "Device.System")]
        public AITSensorData SensorRailOutStop4 { get;  set; }
        
        [Subscription(HestiaDevice.SensorRailOutRight4, "Device.System")]
        public AITSensorData SensorRailOutRight4 { get;  set; }

        [Subscription(HestiaDevice.SensorRailOutLeft3, "Device.System")]
        public AITSensorData SensorRailOutLeft3 { get;  set; }

        [Subscription(HestiaDevice.SensorRailOutStop3, "Device.System")]
        public AITSensorData SensorRailOutStop3 { get;  set; }
        
        [Subscription(HestiaDevice.SensorRailOutRight3, "Device.System")]
        public AITSensorData SensorRailOutRight3 { get;  set; }

        [Subscription(HestiaDevice.SensorRailOutLeft2, "Device.System")]
        public AITSensorData SensorRailOutLeft2 { get;  set; }

        [Subscription(HestiaDevice.SensorRailOutStop2, "Device.System")]
        public AITSensorData SensorRailOutStop2 { get;  set; }
        
        [Subscription(HestiaDevice.SensorRailOutRight2, "Device.System")]
        public AITSensorData SensorRailOutRight2 { get;  set; }

        [Subscription(HestiaDevice.SensorRailOutLeft1, "Device.System")]
        public AITSensorData SensorRailOutLeft1 { get;  set; }

        [Subscription(HestiaDevice.SensorRailOutStop1, "Device.System")]
        public AITSensorData SensorRailOutStop1 { get;  set; }
        
        [Subscription(HestiaDevice.SensorRailOutRight1, "Device.System")]
        public AITSensorData SensorRailOutRight1 { get;  set; }

        [Subscription(HestiaDevice.SensorLoadStationOutMagazine4, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine4 { get;  set; }

        [Subscription(HestiaDevice.SensorLoadStationOutMagazine3, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine3 { get;  set; }

        [Subscription(HestiaDevice.SensorLoadStationOutMagazine2, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine2 { get;  set; }

        [Subscription(HestiaDevice.SensorLoadStationOutMagazine1, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine1 { get;  set; }
        
        /// <summary>
        /// TransferData must be assigned before Initialize or MaterialCleared runs, because both
        /// read its output flags to choose the value they send.
        /// </summary>
        [Subscription(HestiaDevice.AtmTransfer, "Device.Platform")]
        public AITTransferPlatformData TransferData { get; set; }

        /// <summary>
        /// Compared with ATMJobState members by the private Enable* predicates further down, which
        /// decide which job buttons are enabled.
        /// </summary>
        [Subscription(StateData.JobState, "System")]
        public int JobStateValue { get; set; }
        
        /// <summary>
        /// Subscribes to the same StateData.PmStatus key and "Chamber" scope as PMStatus, so both
        /// carry the same chamber state under different names.
        /// </summary>
        [Subscription(StateData.PmStatus, "Chamber")]
        public int PmStateValue { get; set; }
        
        [Subscription(StateData.PMPlatformState, "Chamber")]
        public int PmPlatformStateValue { get; set; }
        
        [Subscription(StateData.TMStateValue, "Platform")]
        public int TmStateValue { get; set; }

        /// <summary>
        /// CurrentTmRecipe resolves this name to a node on every read.
        /// </summary>
        [Subscription(StateData.SelectedTMRecipeName, "System")]
        public string SelectedTmRecipeName { get; set; }
        
        [Subscription(StateData.SelectedPMRecipeName, "System")]
        public string SelectedPmRecipeName { get; set; }

        [Subscription(StateData.RecipeSelectionFeedback, "System")]
        public string RecipeSelectionFeedback { get; set; }

        [Subscription(StateData.MagazineSelectionFeedback, "System")]
        public MagazineType MagazineSelectionFeedback { get; set; }

        /// <summary>
        /// SchedulerState and the five unit states are ints cast to SchedulerUnitState for the
        /// status texts and button flags below.
        /// </summary>
        [Subscription(StateData.SchedulerState, "System")]
        public int SchedulerState { get; set; }
        
        [Subscription(StateData.LoadStationInState, "System")]
        public int LoadStationInState { get; set; }
        
        [Subscription(StateData.RailInState, "System")]
        public int RailInState { get; set; }
        
        [Subscription(StateData.PMTransferState, "System")]
        public int PMTransferState { get; set; }
        
        [Subscription(StateData.RailOutState, "System")]
        public int RailOutState { get; set; }
        
        [Subscription(StateData.LoadStationOutState, "System")]
        public int LoadStationOutState { get; set; }

        /// <summary>
        /// Magazine contents for each station; of these, only PMMagazine is inspected, by
        /// PmHasSubstrate.
        /// </summary>
        [Subscription(StateData.LoadStationInMagazine, "System")]
        public Magazine LoadStationInMagazine { get; set; }
        
        [Subscription(StateData.RailInMagazine, "System")]
        public Magazine RailInMagazine { get; set; }
        
        [Subscription(StateData.PMMagazine, "System")]
        public Magazine PMMagazine { get; set; }
        
        [Subscription(StateData.PMMagazine2, "System")]
        public Magazine PMMagazine2 { get; set; }
        
        [Subscription(StateData.PMMagazine3, "System")]
        public Magazine PMMagazine3 { get; set; }
        
        [Subscription(StateData.PMMagazine4, "System")]
        public Magazine PMMagazine4 { get; set; }
        
        [Subscription(StateData.RailOutMagazine, "System")]
        public Magazine RailOutMagazine { get; set; }
        
        [Subscription(StateData.LoadStationOutMagazine, "System")]
        public Magazine LoadStationOutMagazine { get; set; }
        
        [Subscription(StateData.IsRailInRolling, "System")]
        public bool IsRailInRolling { get; set; }
        
        [Subscription(StateData.IsRailOutRolling, "System")]
        public bool IsRailOutRolling { get; set; }
        
        [Subscription(HestiaDevice.TrigMotorRailIn, "Device.System")]
        public AITTrigData TrigMotorRailIn { get; set; }
        
        [Subscription(HestiaDevice.TrigMotorRailOut, "Device.System")]
        public AITTrigData TrigMotorRailOut { get; set; }

        [Subscription(StateData.LoadStationInPosition, "System")]
        public string LoadStationInPosition { get; set; }
        
        [Subscription(StateData.PushBarInPosition, "System")]
        public string PushBarInPosition { get; set; }
        
        [Subscription(StateData.PushBarChamberPosition, "System")]
        public string PushBarChamberPosition { get; set; }

        [Subscription(StateData.LoadStationOutPosition, "System")]
        public string LoadStationOutPosition { get; set; }

        public bool IsEnableMaterialClear => TMStateValue != (int)TransferModuleState.WaitForMaterialClear  && TMStateValue != (int)TransferModuleState.WaitForRetrieveAck;
        /// <summary>
        /// Looked up by GetTmRecipe on every read from the current SelectedTmRecipeName.
        /// </summary>
        public MagazineNodeItem CurrentTmRecipe => GetTmRecipe(SelectedTmRecipeName);

        /// <summary>
        /// The commands are built with execute delegates only. Each button's enabled state is
        /// therefore a property that calls its predicate with a null argument, which the predicates
        /// ignore.
        /// </summary>
        public bool EnableTmRecipeSelectButton => EnableTmRecipeSelect(null);
        public bool EnableJobAutoButton => EnableJobAuto(null);
        public bool EnableJobManualButton => EnableJobManual(null);
        public bool EnableJobStartButton => EnableJobStart(null);
        public bool EnableJobStopButton => EnableJobStop(null);
        public bool EnableJobAbortButton => EnableJobAbort(null);
        public bool EnablePmRecipeSelectButton => EnablePmRecipeSelect(null);
        
        public bool IsLidOpen => ChamberDoorLid.IsOpen;
        

        /// <summary>
        /// Load station in, PM and load station out can be cleared from Error or Abort; the two
        /// rails can be cleared only from Error.
        /// </summary>
        public bool EnableButtonClearErrorLoadStationIn => LoadStationInState == (int) SchedulerUnitState.Error || LoadStationInState == (int) SchedulerUnitState.Abort;
        public bool EnableButtonClearErrorRailIn => RailInState == (int) SchedulerUnitState.Error;
        public bool EnableButtonClearErrorPm => PMTransferState == (int) SchedulerUnitState.Error || PMTransferState == (int) SchedulerUnitState.Abort;
        public bool EnableButtonClearErrorRailOut => RailOutState == (int) SchedulerUnitState.Error;
        public bool EnableButtonClearErrorLoadStationOut => LoadStationOutState == (int) SchedulerUnitState.Error || LoadStationOutState == (int) SchedulerUnitState.Abort;

        /// <summary>
        /// A null motor trig disables both of its buttons. Otherwise Status true enables only
        /// stop-roll, and false enables only roll.
        /// </summary>
        public bool EnableButtonRollRailIn => TrigMotorRailIn != null && !TrigMotorRailIn.Status;
        public bool EnableButtonStopRollRailIn => TrigMotorRailIn != null && TrigMotorRailIn.Status;
        public bool EnableButtonRollRailOut => TrigMotorRailOut != null && !TrigMotorRailOut.Status;
        public bool EnableButtonStopRollRailOut => TrigMotorRailOut != null && TrigMotorRailOut.Status;

        /// <summary>
        /// Each int is cast to SchedulerUnitState and passed through StateLocalizer.Display before
        /// ToString.
        /// </summary>
        public string SchedulerStatus => StateLocalizer.Display((SchedulerUnitState) SchedulerState).ToString();
        public string LoadStationInStatus => StateLocalizer.Display((SchedulerUnitState) LoadStationInState).ToString();
        public string RailInStatus => StateLocalizer.Display((SchedulerUnitState) RailInState).ToString();
        public string PMTransferStatus => StateLocalizer.Display((SchedulerUnitState) PMTransferState).ToString();
        public string RailOutStatus => StateLocalizer.Display((SchedulerUnitState) RailOutState).ToString();
        public string LoadStationOutStatus => StateLocalizer.Display((SchedulerUnitState) LoadStationOutState).ToString();

        /// <summary>
        /// Stop is offered in Parallel, Pause or Cycling, and init all in Init or WaitForStart.
        /// Pause is offered only in Cycling and resume only in Pause, so the two never show
        /// together.
        /// </summary>
        public bool EnableStartButton => SchedulerState == (int) SchedulerUnitState.WaitForStart;
        public bool EnableStopButton => SchedulerState == (int) SchedulerUnitState.Parallel || SchedulerState == (int) SchedulerUnitState.Pause || SchedulerState == (int) SchedulerUnitState.Cycling;
        public bool EnableInitAllButton => SchedulerState == (int) SchedulerUnitState.Init || SchedulerState == (int) SchedulerUnitState.WaitForStart;
        /// <summary>
        /// EnableSelectRecipe is the one settable flag in this group; InvokeBeforeUpdateProperty
        /// sets it false in ATM cycle mode.
        /// </summary>
        public bool EnableSelectRecipe { get; set; }
        public bool EnablePauseButton => SchedulerState == (int) SchedulerUnitState.Cycling;
        public bool EnableResumeButton => SchedulerState == (int) SchedulerUnitState.Pause;
        
        #endregion

        /// <summary>
        /// Counts the slots whose SubstrateTypeArray entry is Wafer across the first
        /// PMMagazine.Type.Slot entries. With Slot 4 and two Wafer entries among four, the count is
        /// 2 and the result true. A null magazine or type, or zero slots, gives false, and the
        /// array must hold at least Slot entries.
        /// </summary>
        public bool PmHasSubstrate
        {
            get
            {
                int numberSlot = 0;
                if (PMMagazine != null && PMMagazine.Type != null)
                {
                    for (int i = 0; i < PMMagazine.Type.Slot; i++)
                    {
                        numberSlot += (PMMagazine.SubstrateTypeArray[i] == SubstrateType.Wafer) ? 1 : 0;
                    }
                }

                return numberSlot > 0;
            }
        }

        /// <summary>
        /// Passes "SystemJobViewModel" to the base constructor, wires eleven commands with no
        /// can-execute predicates, then calls SCLocal.RetrieveAll once.
        /// </summary>
        public SystemJobViewModel() : base("SystemJobViewModel")
        {
            TmRecipeSelectCommand = new DelegateCommand<object>(TmRecipeSelect);
            JobAutoCommand = new DelegateCommand<object>(JobAuto);
            JobManualCommand = new DelegateCommand<object>(JobManual);
            JobStartCommand = new DelegateCommand<object>(JobStart);
            JobStopCommand = new DelegateCommand<object>(JobStop);
            JobAbortCommand = new DelegateCommand<object>(JobAbort);
            PmRecipeSelectCommand = new DelegateCommand<object>(PmRecipeSelect);
            PmOnlineCommand = new DelegateCommand<object>(PmOnline);
            PmOfflineCommand = new DelegateCommand<object>(PmOffline);
            SetMaterialClearedCommand = new DelegateCommand<object>(MaterialCleared);
            SetInitializeCommand = new DelegateCommand<object>(Initialize);
            SCLocal.RetrieveAll();
        }
   
        
       
        /// <summary>
        /// Toggles the TM init output. It sends StartTMInit with "false" when
        /// TransferData.DO_TM_Init is already set and "true" when it is not, so two presses with
        /// refreshed data turn it on and then off again. The flag goes over as text, not as a bool.
        /// </summary>
        private void Initialize(object param)
        {
            Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SetAtmData.ToString(), new object[]
            {
                HestiaDevice.AtmTransfer.ToString(),
                AITTransferPlatformOperation.StartTMInit.ToString(),
                TransferData.DO_TM_Init ? "false" : "true"
            });
        }

        /// <summary>
        /// Same toggle for ConfirmMaterialCleared, keyed on DO_Confirm_material_has_been_cleared.
        /// </summary>
        private void MaterialCleared(object param)
        {
            Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SetAtmData.ToString(), new object[]
            {
                HestiaDevice.AtmTransfer.ToString(),
                AITTransferPlatformOperation.ConfirmMaterialCleared.ToString(),
                TransferData.DO_Confirm_material_has_been_cleared ? "false" : "true"
            });
        }

        /// <summary>
        /// Online and offline send only their RtOperation name and check no state here.
        /// </summary>
        private void PmOffline(object obj)
        {
            Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.PMOffLine.ToString());
        }

        private void PmOnline(object obj)
        {
            Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.PMOnLine.ToString());
        }
        
        /// <summary>
        /// Lists magazine types, not recipes. It loads the magazine config through WCF.Query and
        /// wraps each type name as a File element inside one Folder with an empty Name, giving a
        /// Folder holding File Name="T1" and File Name="T2" for two types. It then shows that XML
        /// in RecipeSelectDialog over the main window. Only a true dialog result sends
        /// SelectAtmMagazineType with the chosen name; cancelling sends nothing.
        /// </summary>
        private void TmRecipeSelect(object param)
        {
            XmlDocument xml = new XmlDocument();
            XmlElement folder = xml.CreateElement("Folder");
            folder.SetAttribute("Name", "");
            MagazineXmlHelper helper = new MagazineXmlHelper();
            string config = Singleton<UiApplication>.Instance.WCF.Query.GetMagazineConfig();
            helper.Init(config);
            List<MagazineType> list = helper.GetAllMagazineType();
            // The File elements follow the order of the list returned by GetAllMagazineType.
            foreach (var type in list)
            {
                var file = xml.CreateElement("File");
                file.SetAttribute("Name", type.Name);
                folder.AppendChild(file);
            }
            xml.AppendChild(folder);
            RecipeSelectDialog dialog = new RecipeSelectDialog(xml.OuterXml) {Owner = Application.Current.MainWindow};
            if (dialog.ShowDialog() == true)
            {
                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(
                    RtOperation.SelectAtmMagazineType.ToString(),
                    new object[] {dialog.SelectedRecipe});
            }
        }
        
        private bool EnableTmRecipeSelect(object param) => JobStateValue == (int)ATMJobState.Idle; 
        
        /// <summary>
        /// Fetches the recipe list XML from Singleton&lt;WcfClient&gt;.Instance.Recipe for
        /// ModuleName.TransferModule, with false as the second argument. It sends SelectPMRecipe
        /// only when the dialog returns true.
        /// </summary>
        private void PmRecipeSelect(object param)
        {
            RecipeSelectDialog dlg=new RecipeSelectDialog(Singleton<WcfClient>.Instance.Recipe.GetXmlRecipeList(ModuleName.TransferModule,false)){Owner=Application.Current.MainWindow};
            if (dlg.ShowDialog() == true)
            {
                Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.SelectPMRecipe.ToString(),
                    new object[] {dlg.SelectedRecipe});
            }
        }
        
        private bool EnablePmRecipeSelect(object param) => JobStateValue == (int)ATMJobState.Idle; 

        /// <summary>
        /// The job commands send only their RtOperation name. Whether they are allowed is decided
        /// by the matching Enable* predicate and not checked again here.
        /// </summary>
        private void JobAuto(object param) => Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.JobAuto.ToString());
        
        private bool EnableJobAuto(object param) => JobStateValue == (int) ATMJobState.Idle;
        
        private void JobManual(object param) => Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.JobManual.ToString());
        
        private bool EnableJobManual(object param) => JobStateValue == (int) ATMJobState.Auto;
        
        private void JobStart(object param) => Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.JobStart.ToString());
        
        private bool EnableJobStart(object param) => JobStateValue == (int) ATMJobState.Idle;

        private void JobStop(object param) => Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.JobStop.ToString());

        /// <summary>
        /// Stop and abort are offered only while a job is running. Start and auto are offered only
        /// while it is idle, manual only while it is in auto.
        /// </summary>
        private bool EnableJobStop(object param) => JobStateValue == (int) ATMJobState.Running;

        private void JobAbort(object param) => Singleton<UiApplication>.Instance.WCF.InvokeService_DoOperation(RtOperation.JobAbort.ToString());

        private bool EnableJobAbort(object param) => JobStateValue == (int) ATMJobState.Running;


        private void UpdateMagazineType(object param) => UpdateCurrentMagazine(MagazineTypeSelection.Id);

        private void UpdateRecipe(object param) => UpdateCurrentRecipe(RecipeSelection);

        /// <summary>
        /// Expects an object array. Index 0 gives the operation name as text, index 1 is passed on
        /// unchanged, and index 2 must be a bool[] for ClearErrorDialog. A false dialog result
        /// stops here; otherwise the call goes through WCF.Invoker.DoOperation with the dialog's
        /// IsLineSubstrateExist as the last argument.
        /// </summary>
        private void ClearError(object param)
        {
            object[] paramList = (object[]) param;
            ClearErrorDialog dialog = new ClearErrorDialog((bool[]) paramList[2]);
            if (dialog.ShowDialog() == false) return;
            Singleton<UiApplication>.Instance.WCF.Invoker.DoOperation(paramList[0].ToString(), paramList[1],
                dialog.IsLineSubstrateExist);
        }

        /// <summary>
        /// Ignores the data dictionary and rebuilds every config-driven layout value.
        /// UpdateAllConfig runs before any of the SCLocal reads below. Each gas line row is 36 high
        /// and Visible when its GasLineConfig flag is on, otherwise 0 and Hidden.
        /// </summary>
        protected override void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
            UpdateAllConfig();
            
            GP1Visible = SCLocal.GasLineConfig.Gas1Enable ? Visibility.Visible : Visibility.Hidden;
            GP1Height = SCLocal.GasLineConfig.Gas1Enable ? 36.0 : 0;
            GP2Visible = SCLocal.GasLineConfig.Gas2Enable ? Visibility.Visible : Visibility.Hidden;
            GP2Height = SCLocal.GasLineConfig.Gas2Enable ? 36.0 : 0;
            GP3Visible = SCLocal.GasLineConfig.Gas3Enable ? Visibility.Visible : Visibility.Hidden;
            GP3Height = SCLocal.GasLineConfig.Gas3Enable ? 36.0 : 0;
            GP4Visible = SCLocal.GasLineConfig.Gas4Enable ? Visibility.Visible : Visibility.Hidden;
            GP4Height = SCLocal.GasLineConfig.Gas4Enable ? 36.0 : 0;
            GP5Visible = SCLocal.GasLineConfig.Gas5Enable ? Visibility.Visible : Visibility.Hidden;
            GP5Height = SCLocal.GasLineConfig.Gas5Enable ? 36.0 : 0;
            
            BoostPumpVisibility = SCLocal.PressureControlConfig.EnableBoosterPump ? Visibility.Visible : Visibility.Hidden;
            // Derived from the visibility set on the line above, so these two lines must stay in
            // this order.
            BoostPumpHeight = BoostPumpVisibility == Visibility.Visible ? 36 : 0;
            // Barcode settings are copied on every refresh, so config changes reach the barcode
            // row heights and length limits on the next update.
            IsBarcodeEnabled = SCLocal.BarcodeConfig.EnableBarcode;
            LotBarcodeLength = SCLocal.BarcodeConfig.MaxLotInputBarcodeLength;
            LotBarcodeMaxCount = SCLocal.BarcodeConfig.MaxLotBarcodeCount;
            RecipeBarcodeLength = SCLocal.BarcodeConfig.MaxRecipeInputBarcodeLength;
            
            TvVisible = SCLocal.PressureControlConfig.EnableThrottleValve ? Visibility.Visible : Visibility.Hidden;
            TvHeight = SCLocal.PressureControlConfig.EnableThrottleValve ? 36 : 0;
            // Each RF row collapses to 0 when its feature is off in SCLocal.RfConfig.
            RFPulsingHeight = SCLocal.RfConfig.EnablePulsingFunction ? 36 : 0;
            RFC1C2Height = SCLocal.RfConfig.EnableC1C2Position ? 36 : 0;
            RFReflectHeight = SCLocal.RfConfig.EnableReflectPower ? 36 : 0;

            // Recipe selection is blocked in ATM cycle mode. RF mode selection needs pulsing
            // enabled and IsAutoMode false at this moment.
            EnableSelectRecipe = !SCLocal.System.IsAtmCycleMode;
            IsRFModeSelectable = SCLocal.RfConfig.EnablePulsingFunction && IsManualMode;
        }
    }
}
