/*
 * Backs the transfer-module auto-operation screen: each bound command sends one TM_OPERATION
 * request to the runtime through UiApplication.Instance.WCF, and the IsEnable properties gate
 * those commands using TMStateValue and the emergency-stop input in TransferData. Device and
 * sensor state arrive through the Subscription-attributed properties, and the visibility flags
 * only report whether a sensor object has been supplied. Most toggle-style commands send the
 * opposite of the matching DO flag in TransferData, so a press flips that output. Recipe handling
 * shares state across calls: SelectRecipe reloads _xmlFileMagazine from the runtime's magazine
 * config and sets CurrentNodeSelection, and RecipeUpload later sends that loaded content with the
 * selected node's name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Xml;
using Torrozo.Core.Common;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.RT.Log;
using Torrozo.Core.UI.MVVM;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using System.Windows.Input;
using Torrozo.Hestia.Common;
using Torrozo.Core.UI;
using Torrozo.Core.UI.Dialog;
using Torrozo.Core.Equipment;
using Torrozo.Core.Equipment.MagazineDefine;
using Torrozo.Jet.UI;
using System.ComponentModel;
using Torrozo.Hestia.UI.Views.Control;
using System.Windows.Threading;
using System.Collections.ObjectModel;

namespace Torrozo.Hestia.UI.ViewModel
{
    /// <summary>
    /// Relies on TMStateValue and InvokePropertyChanged from TMViewModelBase; the enable rules read
    /// the first and SelectRecipe calls the second.
    /// </summary>
    internal class TMAutoOperationViewModel : TMViewModelBase
    {
        #region Command

        public ICommand SetAutoCommand { get; set; }
        public ICommand SetManualCommand { get; set; }
        public ICommand SetAutoRunCommand { get; set; }
        public ICommand SetAutoStopCommand { get; set; }
        public ICommand RecipeSelectCommand { get; set; }
        public ICommand RecipeUploadCommand { get; set; }
        public ICommand AbortCommand { get; set; }
        public ICommand SetInitializeCommand { get; set; }
        public ICommand WaitLoadCommand { get; set; }
        public ICommand ChamberOpenedCommand { get; set; }
        public ICommand ChamberClosedCommand { get; set; }
        public ICommand SetCurrentLoadStationInSlotSetPointCommand { get; set; }
        public ICommand SetCurrentLoadStationOutSlotSetPointCommand { get; set; }
        public ICommand SetMaterialClearedCommand { get; set; }

        public ICommand PmPlatformResetCommand { get; set; }

        #endregion
        [Subscription(StateData.Chamber, "Chamber")]
        public int PmPlatformState { get; set; }

        /// <summary>
        /// Platform data whose DI_EMO input and DO_* output flags drive the enable rules and the
        /// toggle commands; the constructor seeds an empty instance so these reads have an object
        /// before any subscription update arrives.
        /// </summary>
        [Subscription(HestiaDevice.platform, "Device.Platform")]
        public AITTransferPlatformData TransferData { get; set; }

        MagazineNodeItem _currentNodeSelection = new MagazineNodeItem();
        public MagazineNodeItem CurrentNodeSelection 
        { 
            get 
            {
                return _currentNodeSelection;
            }
            // Null assignments are replaced with a fresh MagazineNodeItem, so RecipeUpload can
            // read CurrentNodeSelection.Name without a null check; before any recipe is chosen it
            // sends that empty item's Name.
            set
            {
                _currentNodeSelection = value == null ? new MagazineNodeItem() : value;
            }
        }

        #region Rail in sensor
        /// <summary>
        /// Four levels of left/right rail-in sensors plus the load-station-in magazine sensors,
        /// each filled by subscription on the Device.System group; a property stays null until a
        /// value is delivered for its device.
        /// </summary>
        [Subscription(HestiaDevice.RailInDI4L, "Device.System")]
        public AITSensorData SensorRailInLeft4 { get; set; }
        [Subscription(HestiaDevice.RailInDI4R, "Device.System")]
        public AITSensorData SensorRailInRight4 { get; set; }
        [Subscription(HestiaDevice.RailInDI3L, "Device.System")]
        public AITSensorData SensorRailInLeft3 { get; set; }
        [Subscription(HestiaDevice.RailInDI3R, "Device.System")]
        public AITSensorData SensorRailInRight3 { get; set; }
        [Subscription(HestiaDevice.RailInDI2L, "Device.System")]
        public AITSensorData SensorRailInLeft2 { get; set; }
        [Subscription(HestiaDevice.RailInDI2R, "Device.System")]
        public AITSensorData SensorRailInRight2 { get; set; }
        [Subscription(HestiaDevice.RailInDI1L, "Device.System")]
        public AITSensorData SensorRailInLeft1 { get; set; }
        [Subscription(HestiaDevice.RailInDI1R, "Device.System")]
        public AITSensorData SensorRailInRight1 { get; set; }

        [Subscription(HestiaDevice.LoadStationInMagazineSensorDI4, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine4 { get; set; }
        [Subscription(HestiaDevice.LoadStationInMagazineSensorDI3, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine3 { get; set; }
        [Subscription(HestiaDevice.LoadStationInMagazineSensorDI2, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine2 { get; set; }
        [Subscription(HestiaDevice.LoadStationInMagazineSensorDI1, "Device.System")]
        public AITSensorData SensorLoadStationInMagazine1 { get; set; }

        #endregion

        #region Rail out sensor
        /// <summary>
        /// Rail-out sensors come in left, stop and right triples per level, followed by the
        /// load-station-out magazine sensors.
        /// </summary>
        [Subscription(HestiaDevice.RailOutLeftDI4L, "Device.System")]
        public AITSensorData SensorRailOutLeft4 { get; set; }
        [Subscription(HestiaDevice.RailOutStopDI4M, "Device.System")]
        public AITSensorData SensorRailOutStop4 { get; set; }
        [Subscription(HestiaDevice.RailOutRightDI4R, "Device.System")]
        public AITSensorData SensorRailOutRight4 { get; set; }

        [Subscription(HestiaDevice.RailOutLeftDI3L, "Device.System")]
        public AITSensorData SensorRailOutLeft3 { get; set; }
        [Subscription(HestiaDevice.RailOutStopDI3M, "Device.System")]
        public AITSensorData SensorRailOutStop3 { get; set; }
        [Subscription(HestiaDevice.RailOutRightDI3R, "Device.System")]
        public AITSensorData SensorRailOutRight3 { get; set; }

        [Subscription(HestiaDevice.RailOutLeftDI2L, "Device.System")]
        public AITSensorData SensorRailOutLeft2 { get; set; }
        [Subscription(HestiaDevice.RailOutStopDI2M, "Device.System")]
        public AITSensorData SensorRailOutStop2 { get; set; }
        [Subscription(HestiaDevice.RailOutRightDI2R, "Device.System")]
        public AITSensorData SensorRailOutRight2 { get; set; }

        [Subscription(HestiaDevice.RailOutLeftDI1L, "Device.System")]
        public AITSensorData SensorRailOutLeft1 { get; set; }
        [Subscription(HestiaDevice.RailOutStopDI1M, "Device.System")]
        public AITSensorData SensorRailOutStop1 { get; set; }
        [Subscription(HestiaDevice.RailOutRightDI1R, "Device.System")]
        public AITSensorData SensorRailOutRight1 { get; set; }

        [Subscription(HestiaDevice.LoadStationOutMagazineSensorDI4, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine4 { get; set; }
        [Subscription(HestiaDevice.LoadStationOutMagazineSensorDI3, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine3 { get; set; }
        [Subscription(HestiaDevice.LoadStationOutMagazineSensorDI2, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine2 { get; set; }
        [Subscription(HestiaDevice.LoadStationOutMagazineSensorDI1, "Device.System")]
        public AITSensorData SensorLoadStationOutMagazine1 { get; set; }

        #endregion
        /// <summary>
        /// Material clear is allowed in every state except an ongoing auto run or one where
        /// clearing is already confirmed; unlike most rules here it does not check DI_EMO.
        /// </summary>
        public bool IsEnableMaterialClear
        {
            get { return TMStateValue != (int)TransferState.AUTOONGOING && TMStateValue != (int)TransferState.MATERIAL_CLEARED; }
        }

        /// <summary>
        /// Auto mode can be requested only when not running, not under emergency stop, not already
        /// in or moving into auto mode and not material-cleared; for example TMStateValue equal to
        /// MANUALTOAUTO gives false even with DI_EMO clear.
        /// </summary>
        public bool IsEnableAutoMode
        {
            get { return TMStateValue != (int)TransferState.AUTOONGOING && !TransferData.DI_EMO && TMStateValue != (int)TransferState.AUTOMODE && TMStateValue != (int)TransferState.MANUALTOAUTO && TMStateValue != (int)TransferState.MATERIAL_CLEARED; }
        }
        /// <summary>
        /// Mirrors the auto-mode rule: blocked while running, under emergency stop, already in
        /// IDLE, moving from auto to manual, or material-cleared.
        /// </summary>
        public bool IsEnableManualMode
        {
            get { return TMStateValue != (int)TransferState.AUTOONGOING && !TransferData.DI_EMO && TMStateValue != (int)TransferState.IDLE && TMStateValue != (int)TransferState.AUTOMODETOMANUAL && TMStateValue != (int)TransferState.MATERIAL_CLEARED; }
        }
        /// <summary>
        /// Start requires the state to already be AUTOMODE, so the order is request auto mode, wait
        /// for AUTOMODE, then start.
        /// </summary>
        public bool IsEnableStart
        {
            get { return !TransferData.DI_EMO && TMStateValue == (int)TransferState.AUTOMODE; }
        }

        /// <summary>
        /// Stop is offered only while the auto run is ongoing, so Start and Stop are never enabled
        /// together.
        /// </summary>
        public bool IsEnableStop
        {
            get { return TMStateValue == (int)TransferState.AUTOONGOING && !TransferData.DI_EMO; }
        }

        /// <summary>
        /// Recipe selection and upload share one rule: blocked during an auto run, under emergency
        /// stop, or while the state is INIT.
        /// </summary>
        public bool IsEnableSelectRecipe
        {
            get { return TMStateValue != (int)TransferState.AUTOONGOING && !TransferData.DI_EMO && TMStateValue != (int)TransferState.INIT; }
        }

        public bool IsEnableUpload
        {
            get { return TMStateValue != (int)TransferState.AUTOONGOING && !TransferData.DI_EMO && TMStateValue != (int)TransferState.INIT; }
        }

        /// <summary>
        /// Slot set points may be changed only in IDLE or AUTOMODETOMANUAL; this rule does not
        /// check DI_EMO.
        /// </summary>
        public bool IsEnableChangeSlotNumber
        {
            get { return TMStateValue == (int)TransferState.IDLE || TMStateValue == (int)TransferState.AUTOMODETOMANUAL;  }
        }

        /// <summary>
        /// Holds the magazine configuration that SelectRecipe loads with Init; RecipeUpload sends
        /// its GetContent(), so an upload before any selection sends what this freshly created
        /// helper holds.
        /// </summary>
        MagazineXmlHelper _xmlFileMagazine = new MagazineXmlHelper();

        #region Sensor visibility
        /// <summary>
        /// Each flag is true once the matching level-1 sensor property is non-null, letting the
        /// view hide sensors for which no object has been supplied; only level-1 sensors have such
        /// a flag.
        /// </summary>
        public bool IsSensorRailOutLeft1Visible
        {
            get { return SensorRailOutLeft1 == null ? false : true; }
        }
        public bool IsSensorRailInLeft1Visible
        {
            get { return SensorRailInLeft1 == null ? false : true; }
        }
        public bool IsSensorRailInRight1Visible
        {
            get { return SensorRailInRight1 == null ? false : true; }
        }
        public bool IsSensorLoadStationInMagazine1Visible
        {
            get { return SensorLoadStationInMagazine1 == null ? false : true; }
        }
        public bool IsSensorRailOutStop1Visible
        {
            get { return SensorRailOutStop1 == null ? false : true; }
        }
        public bool IsSensorRailOutRight1Visible
        {
            get { return SensorRailOutRight1 == null ? false : true; }
        }
        public bool IsSensorLoadStationOutMagazine1Visible
        {
            get { return SensorLoadStationOutMagazine1 == null ? false : true; }
        }
        #endregion

        /// <summary>
        /// Text entered for the load-station-in slot set point, sent unparsed as the operation
        /// argument; null or empty makes the set command do nothing.
        /// </summary>
        [IgnorePropertyChange]
        public string CurrentLoadStationInSlotSetPoint { get; set; }

        [IgnorePropertyChange]
        public string CurrentLoadStationOutSlotSetPoint { get; set; }

        /// <summary>
        /// Wires each command to a private handler; TransferData is created here so the enable
        /// getters, which dereference TransferData, have an object before the first subscription
        /// update.
        /// </summary>
        public TMAutoOperationViewModel()
            : base("TMAutoOperationViewModel")
        {
            SetAutoCommand = new DelegateCommand<object>(this.SetAuto);
            SetManualCommand = new DelegateCommand<object>(this.SetManual);
            SetAutoRunCommand = new DelegateCommand<object>(this.SetAutoRun);
            SetAutoStopCommand = new DelegateCommand<object>(this.SetAutoStop);
            RecipeSelectCommand = new DelegateCommand<object>(this.SelectRecipe);
            RecipeUploadCommand = new DelegateCommand<object>(this.RecipeUpload);

            SetInitializeCommand = new DelegateCommand<object>(this.Initialize);
            WaitLoadCommand = new DelegateCommand<object>(this.WaitLoad);

            ChamberOpenedCommand = new DelegateCommand<object>(this.ChamberOpened);
            ChamberClosedCommand = new DelegateCommand<object>(this.ChamberClosed);
            SetMaterialClearedCommand = new DelegateCommand<object>(this.MaterialCleared);

            PmPlatformResetCommand = new DelegateCommand<object>(this.PmPlatformReset);

            SetCurrentLoadStationInSlotSetPointCommand = new DelegateCommand<object>(this.SetLoadStationInCurrentSlot);
            SetCurrentLoadStationOutSlotSetPointCommand = new DelegateCommand<object>(this.SetLoadStationOutCurrentSlot);
            TransferData = new AITTransferPlatformData();
        }

        /// <summary>
        /// Sends the out-side slot set point under IN_OUT_SET_POINT, passing the string unparsed;
        /// an empty entry sends nothing.
        /// </summary>
        private void SetLoadStationOutCurrentSlot(object obj)
        {
            if (string.IsNullOrEmpty(CurrentLoadStationOutSlotSetPoint)) return;

            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.IN_OUT_SET_POINT.ToString(), CurrentLoadStationOutSlotSetPoint);
        }

        private void SetLoadStationInCurrentSlot(object obj)
        {
            if (string.IsNullOrEmpty(CurrentLoadStationInSlotSetPoint)) return;
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.IN_IN_SET_POINT.ToString(), CurrentLoadStationInSlotSetPoint);
        }

        /// <summary>
        /// Resets the platform with the literal operation name "Reset" and no argument, unlike the
        /// enum-named operations used by the other handlers.
        /// </summary>
        private void PmPlatformReset(object obj)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.PLATFORM.ToString(), "Reset");
        }

        /// <summary>
        /// Toggle pattern: sends "false" when DO_TM_Init is currently set and "true" otherwise, so
        /// with DO_TM_Init true a press requests it off; the handlers below apply the same
        /// inversion to their own DO flag.
        /// </summary>
        private void Initialize(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.INIT.ToString(), TransferData.DO_TM_Init ? "false" : "true");
        }

        private void WaitLoad(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.ASK_FEEDING_FINISH.ToString(), TransferData.DO_ask__feeding_ ? "false" : "true");
        }

        private void ChamberOpened(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.CHAMBER_OPEN.ToString(), TransferData.DO_chamber_opened ? "false" : "true");
        }

        private void ChamberClosed(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.CHAMBER_CLOSE.ToString(), TransferData.DO_chamber_closed ? "false" : "true");
        }

        private void SetAuto(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.REQ_AUTO_MODE.ToString(), TransferData.DO_TM_Ask_auto_model ? "false" : "true");
        }

        private void SetManual(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.REQ_MANUAL_MODE.ToString(), TransferData.DO_TM_Ask_manual_model ? "false" : "true");
        }

        private void SetAutoRun(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.REQ_AUTOMATIC_START.ToString(), TransferData.DO_TM_Ask__auto_start ? "false" : "true");
        }

        private void SetAutoStop(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.REQ_AUTOMATIC_STOP.ToString(), TransferData.DO_TM_Ask__auto_stop ? "false" : "true");
        }

        /// <summary>
        /// Sends the full magazine XML held by _xmlFileMagazine plus the name of
        /// CurrentNodeSelection under SET_POINT; the content reflects the config only after
        /// SelectRecipe has called Init.
        /// </summary>
        private void RecipeUpload(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.SET_POINT.ToString(), _xmlFileMagazine.GetContent(), CurrentNodeSelection.Name);
        }

        private void MaterialCleared(object param)
        {
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.TM_OPERATION.ToString(), HestiaDevice.platform.ToString(), AITTransferPlatformOperation.CONFIRM_MATERIAL_CLEARED.ToString(), TransferData.DO_Confirm_material_has_been_cleared ? "false" : "true");
        }

        protected override void InvokeBeforeUpdateProperty(Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// Expects param as object[]: [0] the operation name, [1] its argument, [2] a bool[] for
        /// the dialog; only an explicit false result cancels, so a null result still sends the
        /// operation with the dialog's IsLineSubstrateExist.
        /// </summary>
        private void ClearError(object param)
        {
            object[] p = (object[])param;
            ClearErrorDialog dialog = new ClearErrorDialog((bool[])p[2]);

            bool? result = dialog.ShowDialog();
            if (result == false) return;

            UiApplication.Instance.WCF.Invoker.DoOperation(p[0].ToString(), p[1], dialog.IsLineSubstrateExist);
        }

        /// <summary>
        /// Rebuilds the recipe list on each call: the magazine config is fetched from the runtime
        /// and loaded into _xmlFileMagazine, which RecipeUpload later reuses.
        /// </summary>
        private void SelectRecipe(object param)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The dialog receives a one-level tree: a Folder root with an empty Name and one File
            // element per magazine type, e.g. types A and B give <Folder Name=""><File Name="A"
            // /><File Name="B" /></Folder>.
            XmlElement root = xmlDoc.CreateElement("Folder");
            root.SetAttribute("Name", "");

            string magazineXml = UiApplication.Instance.WCF.Query.GetMagazineConfig();
            _xmlFileMagazine.Init(magazineXml);
            List<MagazineType> magazineTypes = _xmlFileMagazine.GetAllMagazineType();
            foreach (MagazineType type in magazineTypes)
            {
                XmlElement child = xmlDoc.CreateElement("File");
                child.SetAttribute("Name", type.Name);
                root.AppendChild(child);
            }

            // Recipe nodes are gathered in the same order as the File elements, one GetRecipe call
            // per magazine type Id.
            ObservableCollection<MagazineNodeItem> recipeTree = new ObservableCollection<MagazineNodeItem>();
            foreach (var type in magazineTypes)
            {
                recipeTree.Add(_xmlFileMagazine.GetRecipe(type.Id));                
            }

            // The root is attached to the document only after its children are added; OuterXml
            // then serialises the whole tree.
            xmlDoc.AppendChild(root);

            RecipeSelectDialog dialog = new RecipeSelectDialog(xmlDoc.OuterXml);
            dialog.Owner = Application.Current.MainWindow;
            bool? res = dialog.ShowDialog();
            // On cancel CurrentNodeSelection keeps its value, though _xmlFileMagazine has already
            // been reloaded with the newly fetched config.
            if (res == true)
            {
                // Matches the dialog's chosen name against each node's DisplayName; First throws
                // if none match, and with duplicate names the earliest magazine type wins.
                CurrentNodeSelection = recipeTree.First(x => x.DisplayName == dialog.SelectedRecipe);
                // The CurrentNodeSelection setter raises no notification itself, so the view is
                // told here.
                InvokePropertyChanged("CurrentNodeSelection");
            }
        }
    }
}
