/*
 * Backs a diagnostics view that reads live chamber, RF and system state and sends RF and
 * leak-check commands to the runtime. Bound properties derive display flags, row heights and text
 * from the subscribed RfData, ChamberPressure, PMStatus and IsAutoMode values. Four commands route
 * to handlers that send operations through the WcfClient singleton; RF changes are also saved as
 * config through a second WCF path. RfDataSetPoint holds the user's editable RF values and is
 * seeded once from the first named live RfData. Each update also checks for the end of a leak
 * check, and the result history is reloaded then.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.Properties;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;

namespace Torrozo.Hestia.UI.ViewModel
{
    class DiagnoseViewModel : UIViewModelBase
    {
        public ICommand LeakCheckCommand { get; private set; }
        public ICommand AbortCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand RfCommand { get; private set; }
        /// <summary>
        /// Holds the leak-check history from the last UpdateLeakCheckResult call; it is replaced as
        /// a whole, never edited in place.
        /// </summary>
        public List<LeakCheckResultItem> LeakCheckResultList { get; set; }

        [Subscription(StateData.IsAutoMode, "System")]
        public bool IsAutoMode { get; set; }

        [Subscription(HestiaDevice.ChamberPressure, "Device.System")]
        public AITPressureMeterData ChamberPressure { get; set; }

        [Subscription(HestiaDevice.Rf1, "Device.System")]
        public AITRfData RfData { get; set; }

        /// <summary>
        /// Raw state number, compared against PMState values cast to int and turned back into a
        /// name by Status.
        /// </summary>
        [Subscription(StateData.PmStatus, "Chamber")]
        public int PMStatus { get; set; }

        [Subscription(StateData.LeakCheckElapseTime, "System")]
        public string LeakCheckElapseTime { get; set; }

        public bool IsManualMode { get { return !IsAutoMode; } }

        /// <summary>
        /// Row height that hides the C1/C2 controls when the RF device reports that feature as
        /// disabled: 40 when enabled, otherwise 0.
        /// </summary>
        public int C1C2Height {
            get { return RfData.EnableC1C2Position ? 40 : 0; }
        }

        public int ReflectPowerHeight {
            get { return RfData.EnableReflectPower ? 30 : 0; }
        }

        public int VoltageCurrentHeight {
            get { return RfData.EnableVoltageCurrent ? 30 : 0; }
        }

        /// <summary>
        /// Leak check may start only in manual mode while the chamber is idle; if either condition
        /// fails, the bound control is disabled.
        /// </summary>
        public bool IsEnableLeakCheck { get { return !IsAutoMode && PMStatus == (int)PMState.IDLE; } }

        public bool IsRfPowerOn { get { return RfData.IsRfOn; } }
        public bool IsRfPowerOff { get { return !RfData.IsRfOn; } }

        /// <summary>
        /// Match mode 0 means manual and 1 means auto, the same codes DoRfOperation sends for
        /// SetMatchManualMode and SetMatchAutoMode. Any other value clears both flags.
        /// </summary>
        public bool IsMatchManualMode { get { return RfData.MatchMode == 0; } }
        public bool IsMatchAutoMode { get { return RfData.MatchMode == 1; } }

        /// <summary>
        /// Holds the name of a LeakCheckMode value as text, because it is sent as one of the
        /// leak-check string arguments.
        /// </summary>
        [IgnorePropertyChange]
        public string LeakCheckModeSetPoint { get; set; }

        /// <summary>
        /// Gas-line checkboxes apply only when the selected mode text equals the ChamberAndGasLine
        /// name exactly.
        /// </summary>
        public bool IsEnableGasLine {
            get { return LeakCheckModeSetPoint == LeakCheckMode.ChamberAndGasLine.ToString(); }
        }

        [IgnorePropertyChange]
        public string LeakCheckPumpDownTimeSetPoint { get; set; }

        [IgnorePropertyChange]
        public string LeakCheckTimeSetPoint { get; set; }

        [IgnorePropertyChange]
        public bool EnableGasLine1 { get; set; }

        [IgnorePropertyChange]
        public bool EnableGasLine2 { get; set; }

        [IgnorePropertyChange]
        public bool EnableGasLine3 { get; set; }

        [IgnorePropertyChange]
        public bool EnableGasLine4 { get; set; }

        [IgnorePropertyChange]
        public bool EnableGasLine5 { get; set; }

        /// <summary>
        /// The user's editable copy of the RF values, separate from the live RfData, so that
        /// incoming updates do not overwrite what is being typed.
        /// </summary>
        [IgnorePropertyChange]
        public AITRfData RfDataSetPoint { get; set; }

        public bool IsLeakCheck { get { return PMStatus == (int)PMState.LEAK_CHECK; } }
        /// <summary>
        /// Casting the raw number to PMState gives its name, such as IDLE; a number with no
        /// matching member is shown as its digits.
        /// </summary>
        public string Status { get { return ((PMState)PMStatus).ToString(); } }
        public string Pressure {
            get {
                // F0 rounds the reading to a whole number with no decimals, so a feedback of 12.6
                // shows as "13" followed by the unit text. Before any pressure data arrives, the
                // text is just "0".
                return ChamberPressure == null ? "0" : ChamberPressure.FeedBack.ToString("F0") + ChamberPressure.Unit;
            }
        }

        /// <summary>
        /// The history row the user selected; DeleteLeakCheck acts on its Id.
        /// </summary>
        [IgnorePropertyChange]
        public LeakCheckResultItem CurrentLeakCheckResultItem { get; set; }

        public DiagnoseViewModel() : base("DiagnoseViewModel")
        {
            LeakCheckCommand = new DelegateCommand<object>(LeakCheck);
            AbortCommand = new DelegateCommand<object>(AbortLeakCheck);
            DeleteCommand = new DelegateCommand<object>(DeleteLeakCheck);
            RfCommand = new DelegateCommand<string>(DoRfOperation, CanDoRfOperation);

            // Default leak-check settings: chamber only, a pump-down time of 3, a check time of 3,
            // and all five gas lines enabled.
            LeakCheckModeSetPoint = LeakCheckMode.ChamberOnly.ToString();
            LeakCheckPumpDownTimeSetPoint = "3";
            LeakCheckTimeSetPoint = "3";
            EnableGasLine1 = true;
            EnableGasLine2 = true;
            EnableGasLine3 = true;
            EnableGasLine4 = true;
            EnableGasLine5 = true;

            // Change notifications are raised by hand for each default so that bound controls show
            // the starting values.
            InvokePropertyChanged("LeakCheckModeSetPoint");
            InvokePropertyChanged("LeakCheckPumpDownTimeSetPoint");
            InvokePropertyChanged("LeakCheckTimeSetPoint");
            InvokePropertyChanged("EnableGasLine1");
            InvokePropertyChanged("EnableGasLine2");
            InvokePropertyChanged("EnableGasLine3");
            InvokePropertyChanged("EnableGasLine4");
            InvokePropertyChanged("EnableGasLine5");

            // Both RF objects start empty rather than null, so the height and power-state getters
            // have something to read before the first device update arrives.
            RfDataSetPoint = new AITRfData();
            RfData = new AITRfData();
        }

        public void UpdateLeakCheckResult()
        {
            // The history is fetched again in full from the query service each time, then
            // announced so the bound list rebinds.
            LeakCheckResultList = Singleton<UiApplication>.Instance.WCF.Query.GetHistoryLeakCheck();
            InvokePropertyChanged("LeakCheckResultList");
        }

        /// <summary>
        /// Fed IsLeakCheck on every update; its Q output decides when the history is reloaded.
        /// </summary>
        private F_TRIG _trigLeakCheckFinished = new F_TRIG();
        /// <summary>
        /// Runs on each incoming data update. It first seeds the RF set points, then checks whether
        /// a leak check has just ended.
        /// </summary>
        protected override void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
            if (RfData != null)
            {
                // Seeding happens only while RfDataSetPoint has no device name and the live data
                // has one. Once DeviceName is copied, this branch never runs again, so later live
                // values no longer reset the user's edits.
                if (string.IsNullOrEmpty(RfDataSetPoint.DeviceName) && !string.IsNullOrEmpty(RfData.DeviceName))
                {
                    RfDataSetPoint.DeviceName = RfData.DeviceName;
                    RfDataSetPoint.MatchPositionC1SetPoint = RfData.MatchPositionC1SetPoint;
                    RfDataSetPoint.MatchPositionC2SetPoint = RfData.MatchPositionC2SetPoint;
                    RfDataSetPoint.PowerSetPoint = RfData.PowerSetPoint;

                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC1SetPoint");
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC2SetPoint");
                    RfDataSetPoint.InvokePropertyChanged("PowerSetPoint");
                }
            }

            // The trigger is fed the current leak-check state and Q is read straight away. When Q
            // is set, the history list is reloaded.
            _trigLeakCheckFinished.CLK = IsLeakCheck;
            if (_trigLeakCheckFinished.Q)
            {
                // Invoke runs the reload on the UI dispatcher and waits for it to finish, since
                // the list is bound to the view.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    UpdateLeakCheckResult();
                });
            }
        }

        /// <summary>
        /// Enables the step buttons only when a step can still change the value. For example, C1 at
        /// 3 disables LowLow (a step of 5) but leaves Low (a step of 1) enabled, and C1 at 96
        /// disables HighHigh. Every other parameter, including power and mode operations, is always
        /// enabled.
        /// </summary>
        private bool CanDoRfOperation(string param)
        {
            switch (param)
            {
                case "SetC1LowLow":
                    return RfDataSetPoint.MatchPositionC1SetPoint > 4;
                case "SetC1Low":
                    return RfDataSetPoint.MatchPositionC1SetPoint > 0;
                case "SetC1High":
                    return RfDataSetPoint.MatchPositionC1SetPoint < 100;
                case "SetC1HighHigh":
                    return RfDataSetPoint.MatchPositionC1SetPoint < 96;
                case "SetC2LowLow":
                    return RfDataSetPoint.MatchPositionC2SetPoint > 4;
                case "SetC2Low":
                    return RfDataSetPoint.MatchPositionC2SetPoint > 0;
                case "SetC2High":
                    return RfDataSetPoint.MatchPositionC2SetPoint < 100;
                case "SetC2HighHigh":
                    return RfDataSetPoint.MatchPositionC2SetPoint < 96;
                default:
                    return true;
            }
        }

        private void DoRfOperation(string param)
        {
            switch (param)
            {
                case "PowerOn":
                    // Each RF operation sends the device name, an operation name and one text
                    // value. Power on and power off both use the PowerOn operation, with "true" or
                    // "false" as the value.
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.PowerOn.ToString(), "true" });
                    break;
                case "PowerOff":
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.PowerOn.ToString(), "false" });
                    break;
                case "SetPower":
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetPower.ToString(), RfDataSetPoint.PowerSetPoint.ToString() });
                    break;
                case "SetMatchManualMode":
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchMode.ToString(), 0.ToString() });
                    SetConfig("System_MatchMode", 0.ToString());
                    break;
                case "SetMatchAutoMode":
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchMode.ToString(), 1.ToString() });
                    SetConfig("System_MatchMode", 1.ToString());
                    break;
                case "SetC1":
                    // Direct entry is checked against 0 to 100 inclusive. A value outside that
                    // range shows a warning with the current value and returns, so nothing is sent
                    // or saved.
                    if (RfDataSetPoint.MatchPositionC1SetPoint < 0 || RfDataSetPoint.MatchPositionC1SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C1ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC1SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC1.ToString(), RfDataSetPoint.MatchPositionC1SetPoint.ToString() });
                    SetConfig("System_MatchPositionC1", RfDataSetPoint.MatchPositionC1SetPoint.ToString());
                    break;
                case "SetC1LowLow":
                    // Steps C1 down by 5, clamped at 0. For example, 7 becomes 2. The new value is
                    // announced before the range check, so the field updates even if sending is
                    // then refused.
                    RfDataSetPoint.MatchPositionC1SetPoint = System.Math.Max(0, RfDataSetPoint.MatchPositionC1SetPoint - 5);
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC1SetPoint");
                    // After the clamp, the range check can only fail for a value that was already
                    // above 100 before stepping down. For example, 110 becomes 105, which shows
                    // the warning and is kept locally but not sent.
                    if (RfDataSetPoint.MatchPositionC1SetPoint < 0 || RfDataSetPoint.MatchPositionC1SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C1ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC1SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    // The device is sent the new position first, then the value is saved under
                    // System_MatchPositionC1 so it persists.
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC1.ToString(), RfDataSetPoint.MatchPositionC1SetPoint.ToString() });
                    SetConfig("System_MatchPositionC1", RfDataSetPoint.MatchPositionC1SetPoint.ToString());
                    break;
                case "SetC1Low":
                    // Steps C1 down by 1, clamped at 0.
                    RfDataSetPoint.MatchPositionC1SetPoint = System.Math.Max(0, RfDataSetPoint.MatchPositionC1SetPoint - 1);
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC1SetPoint");
                    if (RfDataSetPoint.MatchPositionC1SetPoint < 0 || RfDataSetPoint.MatchPositionC1SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C1ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC1SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC1.ToString(), RfDataSetPoint.MatchPositionC1SetPoint.ToString() });
                    SetConfig("System_MatchPositionC1", RfDataSetPoint.MatchPositionC1SetPoint.ToString());
                    break;
                case "SetC1High":
                    // Steps C1 up by 1, capped at 100. For example, 99 becomes 100, after which
                    // CanDoRfOperation disables this button.
                    RfDataSetPoint.MatchPositionC1SetPoint = System.Math.Min(100, RfDataSetPoint.MatchPositionC1SetPoint + 1);
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC1SetPoint");
                    if (RfDataSetPoint.MatchPositionC1SetPoint < 0 || RfDataSetPoint.MatchPositionC1SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C1ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC1SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC1.ToString(), RfDataSetPoint.MatchPositionC1SetPoint.ToString() });
                    SetConfig("System_MatchPositionC1", RfDataSetPoint.MatchPositionC1SetPoint.ToString());
                    break;
                case "SetC1HighHigh":
                    // Steps C1 up by 5, capped at 100. HighHigh is only enabled below 96, so 95
                    // becomes exactly 100.
                    RfDataSetPoint.MatchPositionC1SetPoint = System.Math.Min(100, RfDataSetPoint.MatchPositionC1SetPoint + 5);
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC1SetPoint");
                    if (RfDataSetPoint.MatchPositionC1SetPoint < 0 || RfDataSetPoint.MatchPositionC1SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C1ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC1SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC1.ToString(), RfDataSetPoint.MatchPositionC1SetPoint.ToString() });
                    SetConfig("System_MatchPositionC1", RfDataSetPoint.MatchPositionC1SetPoint.ToString());
                    break;
                case "SetC2":
                    // C2 follows the same rules as C1: a 0 to 100 range check, then send, then
                    // save under System_MatchPositionC2.
                    if (RfDataSetPoint.MatchPositionC2SetPoint < 0 || RfDataSetPoint.MatchPositionC2SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C2ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC2SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC2.ToString(), RfDataSetPoint.MatchPositionC2SetPoint.ToString() });
                    SetConfig("System_MatchPositionC2", RfDataSetPoint.MatchPositionC2SetPoint.ToString());
                    break;
                case "SetC2LowLow":
                    // Steps C2 down by 5, clamped at 0. For example, 4 would become 0, but
                    // CanDoRfOperation disables this button at 4 and below.
                    RfDataSetPoint.MatchPositionC2SetPoint = System.Math.Max(0, RfDataSetPoint.MatchPositionC2SetPoint - 5);
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC2SetPoint");
                    if (RfDataSetPoint.MatchPositionC2SetPoint < 0 || RfDataSetPoint.MatchPositionC2SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C2ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC2SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC2.ToString(), RfDataSetPoint.MatchPositionC2SetPoint.ToString() });
                    SetConfig("System_MatchPositionC2", RfDataSetPoint.MatchPositionC2SetPoint.ToString());
                    break;
                case "SetC2Low":
                    // Steps C2 down by 1, clamped at 0.
                    RfDataSetPoint.MatchPositionC2SetPoint = System.Math.Max(0, RfDataSetPoint.MatchPositionC2SetPoint - 1);
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC2SetPoint");
                    if (RfDataSetPoint.MatchPositionC2SetPoint < 0 || RfDataSetPoint.MatchPositionC2SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C2ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC2SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC2.ToString(), RfDataSetPoint.MatchPositionC2SetPoint.ToString() });
                    SetConfig("System_MatchPositionC2", RfDataSetPoint.MatchPositionC2SetPoint.ToString());
                    break;
                case "SetC2High":
                    // Steps C2 up by 1, capped at 100.
                    RfDataSetPoint.MatchPositionC2SetPoint = System.Math.Min(100, RfDataSetPoint.MatchPositionC2SetPoint + 1);
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC2SetPoint");
                    if (RfDataSetPoint.MatchPositionC2SetPoint < 0 || RfDataSetPoint.MatchPositionC2SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C2ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC2SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC2.ToString(), RfDataSetPoint.MatchPositionC2SetPoint.ToString() });
                    SetConfig("System_MatchPositionC2", RfDataSetPoint.MatchPositionC2SetPoint.ToString());
                    break;
                case "SetC2HighHigh":
                    // Steps C2 up by 5, capped at 100. For example, 93 becomes 98.
                    RfDataSetPoint.MatchPositionC2SetPoint = System.Math.Min(100, RfDataSetPoint.MatchPositionC2SetPoint + 5);
                    RfDataSetPoint.InvokePropertyChanged("MatchPositionC2SetPoint");
                    if (RfDataSetPoint.MatchPositionC2SetPoint < 0 || RfDataSetPoint.MatchPositionC2SetPoint > 100)
                    {
                        MessageBox.Show(Resources.DiagnoseViewModel_DoRfOperation_C2ValueShouldBe0100CurrentSetting + RfDataSetPoint.MatchPositionC2SetPoint, Resources.DiagnoseViewModel_DoRfOperation_Warning, MessageBoxButton.OK);
                        return;
                    }

                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfOperation.ToString(),
                        new object[] { HestiaDevice.Rf1.ToString(), AITRfOperation.SetMatchPositionC2.ToString(), RfDataSetPoint.MatchPositionC2SetPoint.ToString() });
                    SetConfig("System_MatchPositionC2", RfDataSetPoint.MatchPositionC2SetPoint.ToString());
                    break;
            }
        }

        /// <summary>
        /// Saves a named config value through the UiApplication WCF invoker rather than the
        /// WcfClient singleton used for device operations.
        /// </summary>
        private void SetConfig(string config, string value)
        {
            Singleton<UiApplication>.Instance.WCF.Invoker.DoOperation(RtOperation.SetConfig.ToString(),
                new object[] { config, value });
        }

        private void LeakCheck(object param)
        {
            // The runtime receives eight strings in a fixed order: pump-down time, check time,
            // mode name, then the five gas-line flags written as "True" or "False". The set-point
            // text is sent as entered, with no check here. Reordering these items changes what
            // each position means to the receiver.
            Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.RfLeakCheck.ToString(),
                new string[]
                {
                    LeakCheckPumpDownTimeSetPoint, LeakCheckTimeSetPoint, LeakCheckModeSetPoint,
                    EnableGasLine1.ToString(), EnableGasLine2.ToString(), EnableGasLine3.ToString(), EnableGasLine4.ToString(), EnableGasLine5.ToString()
                });
        }

        private void AbortLeakCheck(object param)
        {
            // Abort is sent only after the user confirms with Yes; No leaves the running check
            // alone.
            if (MessageBox.Show(Resources.LeakCheckViewModel_AbortLeakCheck_DoYouWantToStopCurrentLeakCheckRunning, "JetPlasma", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.AbortLeakCheck.ToString(), new object[0]);
        }

        private void DeleteLeakCheck(object param)
        {
            // With no history row selected, a message is shown and nothing is sent or reloaded.
            if (CurrentLeakCheckResultItem == null)
            {
                MessageBox.Show(Resources.LeakCheckViewModel_DeleteLeakCheck_DidNotSelectLeakCheckResult, "JetPlasma", MessageBoxButton.OK);
                return;
            }

            if (MessageBox.Show(Resources.LeakCheckViewModel_DeleteLeakCheck_DoYouWantToDeleteCurrentLeakCheckResult, "JetPlasma", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.DeleteLeakCheckById.ToString(),
                    new object[] { CurrentLeakCheckResultItem.Id });
            // The history is reloaded whether or not the user confirmed the delete.
            UpdateLeakCheckResult();
        }
    }
}
