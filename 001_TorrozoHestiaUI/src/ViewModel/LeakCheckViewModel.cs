/*
 * Drives the leak-check screen: it starts, aborts and deletes leak checks through runtime
 * operations and lists past results. Chamber state, auto/manual mode, pressure and elapsed time
 * arrive through subscribed properties. Derived properties such as IsEnableLeakCheck, Status and
 * Pressure are computed from these on each read. The run settings are held locally, seeded in the
 * constructor and sent as one string array by LeakCheck. InvokeBeforeUpdateProperty feeds the
 * leak-check state into an F_TRIG and reloads the result history when it fires.
 */
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using Torrozo.Hestia.Common;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Jet.UI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Torrozo.Hestia.UI.ViewModel
{
    class LeakCheckViewModel : UIViewModelBase
    {
        public ICommand LeakCheckCommand { get; private set; }

        public ICommand AbortCommand { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        public List<LeakCheckResultItem> LeakCheckResultList { get; set; }

        [Subscription(StateData.AutoManual, "System")]
        public bool IsAutoMode { get; set; }

        [Subscription(HestiaDevice.PmPressureMeter, "Device.System")]
        public AITPressureMeterData ChamberPressure { get; set; }

        [Subscription(StateData.PMStatus, "Chamber")]
        public int PMStatus { get; set; }

        [Subscription(StateData.LeakCheckStateElapseTime, "System")]
        public string LeakCheckElapseTime { get; set; }

        public bool IsManualMode
        {
            get
            {
                return !IsAutoMode;
            }
        }

        public bool IsEnableLeakCheck
        {
            get
            {
                // A start is allowed only in manual mode with the chamber Idle.
                return !IsAutoMode && PMStatus == (int)PMState.Idle;
            }
        }

        [IgnorePropertyChange]
        public string LeakCheckModeSetPoint { get; set; }

        public bool IsEnableGasLine
        {
            get
            {
                // Compares against the mode name as a string; the constructor's default
                // ChamberOnly makes this false until the mode is set to ChamberAndGasLine.
                return LeakCheckModeSetPoint == "ChamberAndGasLine";
            }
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

        public bool IsLeakCheck
        {
            get
            {
                return PMStatus == (int)PMState.LeakCheck;
            }
        }

        public string Status
        {
            get
            {
                // Casts the raw int to PMState; a number with no matching enum member prints as
                // the number itself.
                return ((PMState)PMStatus).ToString();
            }
        }

        public string Pressure
        {
            get
            {
                // F0 rounds to a whole number and the unit follows with no space, so a FeedBack of
                // 12.6 gives "13" followed by Unit; with no data yet, the text is "0" without a
                // unit.
                return ChamberPressure == null ? "0" : ChamberPressure.FeedBack.ToString("F0") + ChamberPressure.Unit;
            }
        }

        [IgnorePropertyChange]
        public LeakCheckResultItem CurrentLeakCheckResultItem { get; set; }

        public LeakCheckViewModel() : base("LeakCheckViewModel")
        {
            LeakCheckCommand = new DelegateCommand<object>(LeakCheck);
            AbortCommand = new DelegateCommand<object>(AbortLeakCheck);
            DeleteCommand = new DelegateCommand<object>(DeleteLeakCheck);

            // Defaults are chamber-only mode, 3 for both time set points and all five gas lines
            // on; change notification is then raised by hand for each of them.
            LeakCheckModeSetPoint = LeakCheckMode.ChamberOnly.ToString();
            LeakCheckPumpDownTimeSetPoint = "3";
            LeakCheckTimeSetPoint = "3";
            EnableGasLine1 = true;
            EnableGasLine2 = true;
            EnableGasLine3 = true;
            EnableGasLine4 = true;
            EnableGasLine5 = true;

            InvokePropertyChanged("LeakCheckModeSetPoint");
            InvokePropertyChanged("LeakCheckPumpDownTimeSetPoint");
            InvokePropertyChanged("LeakCheckTimeSetPoint");
            InvokePropertyChanged("EnableGasLine1");
            InvokePropertyChanged("EnableGasLine2");
            InvokePropertyChanged("EnableGasLine3");
            InvokePropertyChanged("EnableGasLine4");
            InvokePropertyChanged("EnableGasLine5");
        }

        public void UpdateLeakCheckResult()
        {
            LeakCheckResultList = Singleton<UiApplication>.Instance.WCF.Query.GetHistoryLeakCheck();
            InvokePropertyChanged("LeakCheckResultList");
        }

        /// <summary>
        /// CLK is fed IsLeakCheck on every data update, and when Q is set the history is reloaded.
        /// Dispatcher.Invoke runs that reload synchronously on the WPF UI thread.
        /// </summary>
        private F_TRIG _trigLeakCheckFinished = new F_TRIG();
        protected override void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
            _trigLeakCheckFinished.CLK = IsLeakCheck;
            if(_trigLeakCheckFinished.Q)
            {
                Application.Current.Dispatcher.Invoke(() => 
                {
                    UpdateLeakCheckResult();
                });
            }
        }

        private void LeakCheck(object param)
        {
            WcfClient client = Singleton<WcfClient>.Instance;
            string operate = RtOperation.DoLeakCheck.ToString();
            var pars = new string[]
            {
                    LeakCheckPumpDownTimeSetPoint, LeakCheckTimeSetPoint, LeakCheckModeSetPoint, 
                    EnableGasLine1.ToString(),EnableGasLine2.ToString(),EnableGasLine3.ToString(),EnableGasLine4.ToString(),EnableGasLine5.ToString()
            };
            client.InvokeService_DoOperation(operate, pars);
        }

        private void AbortLeakCheck(object param)
        {
            // The abort is sent only if the user answers Yes.
            if(MessageBox.Show(Properties.Resources.LeakCheckViewModel_AbortLeakCheck_DoYouWantToStopCurrentLeakCheckRunning, "JetPlasma", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.AbortLeakCheck.ToString(), new object[] { });
        }

        private void DeleteLeakCheck(object param)
        {
            // Without a selected result, only a notice is shown.
            if(CurrentLeakCheckResultItem == null)
            {
                MessageBox.Show(Properties.Resources.LeakCheckViewModel_DeleteLeakCheck_DidNotSelectLeakCheckResult, "JetPlasma", MessageBoxButton.OK);
            }
            else
            {
                if (MessageBox.Show(Properties.Resources.LeakCheckViewModel_DeleteLeakCheck_DoYouWantToDeleteCurrentLeakCheckResult, "JetPlasma", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    Singleton<WcfClient>.Instance.InvokeService_DoOperation(RtOperation.DeleteLeakCheck.ToString(), new object[] { CurrentLeakCheckResultItem.Id });
                // The list is reloaded after the prompt whether or not the user confirmed the
                // delete.
                UpdateLeakCheckResult();
            }
        }
    }
}
