/*
 * Shared base for TM view models. It keeps the magazine-type and recipe lists with their
 * selections, two SCValue config caches, servo motor data and the TM state, and turns UI commands
 * into operations sent over WCF. UpdateConfig is the refresh path: it polls both caches, reloads
 * magazine types and recipes while keeping the current selections, then raises change notice for
 * every property. The magazine XML helper is shared state: UpdateMagazine and
 * UpdateCurrentMagazine each reload it from the server, and GetTmRecipe reads whatever was loaded
 * last.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.Equipment.MagazineDefine;
using Torrozo.Core.RT.Log;
using Torrozo.Core.RT.SCCore;
using Torrozo.Core.Util;
using Torrozo.Core.Utilities;
using Torrozo.Core.UI.MVVM;
using Torrozo.Hestia.Common;
using Torrozo.Jet.UI;
using Torrozo.Hestia.UI.Wcf;
using Torrozo.Hestia.UI.Views.Control;

namespace Torrozo.Hestia.UI.ViewModel
{
    public class TMViewModelBase : UIViewModelBase
    {
        public ObservableCollection<MagazineType> Magazines { get; set; }
        private MagazineType _magazineTypeSelection;
        public MagazineType MagazineTypeSelection
        {
            get { return _magazineTypeSelection; }
            set
            {
                _magazineTypeSelection = value;
                InvokePropertyChanged("MagazineTypeSelection");
            }
        }

        public ObservableCollection<string> Recipes { get; set; }
        private string _recipeSelection;
        public string RecipeSelection
        {
            get { return _recipeSelection; }
            set
            {
                _recipeSelection = value;
                InvokePropertyChanged("RecipeSelection");
            }
        }

        public ICommand DeviceOperationCommand { get; private set; }
        public ICommand SetConfigCommand { get; private set; }
        public ICommand InvokeInitAllCommand { get; private set; }

        [IgnorePropertyChange]
        public ICommand ResetCommand { get; set; }

        [IgnorePropertyChange]
        public SCValue ConfigFeedback { get; set; }

        [IgnorePropertyChange]
        public SCValue ConfigSetPoint { get; set; }

        private MagazineXmlHelper _xmlFileMagazine = new MagazineXmlHelper();

        [Subscription(HestiaDevice.MotorLoadStationIn, "Device.Platform")]
        public AITServoMotorData MotorLoadStationIn { get; set; }

        [Subscription(HestiaDevice.MotorLoadStationOut, "Device.Platform")]
        public AITServoMotorData MotorLoadStationOut { get; set; }

        [Subscription(HestiaDevice.MotorPushBarChamber, "Device.Platform")]
        public AITServoMotorData MotorPushBarChamber { get; set; }

        [Subscription(HestiaDevice.MotorPushBarIn, "Device.Platform")]
        public AITServoMotorData MotorPushBarIn { get; set; }

        [Subscription(StateData.TM_STATE, "Platform")]
        public int TMStateValue { get; set; }
        /// <summary>
        /// Casts the raw state number to TMState; a number with no named member shows as its
        /// digits.
        /// </summary>
        public string TMStatus { get { return ((TMState)TMStateValue).ToString(); } }

        public TMViewModelBase(string vmName)
            : base(vmName)
        {
            Magazines = new ObservableCollection<MagazineType>();
            Recipes = new ObservableCollection<string>();
            SetConfigCommand = new DelegateCommand<object>(SetConfig);
            ResetCommand = new DelegateCommand<object>(Reset);
            DeviceOperationCommand = new DelegateCommand<object>(DeviceOperation);
            InvokeCommand = new DelegateCommand<object>(Invoke);
            InvokeInitAllCommand = new DelegateCommand<object>(InvokeInitAll);
            ConfigFeedback = new SCValue();
            ConfigSetPoint = new SCValue();
            ConfigFeedback.RetrieveAll();
            ConfigSetPoint.RetrieveAll();
        }

        public void UpdateMagazine(string id)
        {
            Magazines.Clear();
            string content = UiApplication.Instance.WCF.Query.GetMagazineConfig();
            _xmlFileMagazine.Init(content);
            // A null or empty id falls back to the config's current magazine id.
            if (string.IsNullOrEmpty(id))
                id = _xmlFileMagazine.GetCurrentMagazineId();

            var list = _xmlFileMagazine.GetAllMagazineType();
            list.ForEach(p => Magazines.Add(p));

            if (Magazines.Count > 0)
            {
                // An id that is still empty selects the first type, and so does an id with no
                // match; for example, id "B" over types "A" and "C" gives "A". With no types
                // loaded, the old selection is left as it is.
                MagazineTypeSelection = id == "" ? Magazines[0] :
                    Magazines.FirstOrDefault(x => x.Id == id);
                if (MagazineTypeSelection == null)
                    MagazineTypeSelection = Magazines[0];
            }
        }
        public void UpdateRecipe(string name)
        {
            Recipes.Clear();
            // An empty recipe list leaves RecipeSelection unchanged; a null or empty name picks
            // the first recipe.
            var list = UiApplication.Instance.WCF.Recipe.GetRecipes(ModuleName.System, false);
            foreach (var l in list)
            {
                Recipes.Add(l);
            }
            if (Recipes.Count > 0)
            {
                // A name not in the freshly loaded list falls back to the first entry, as the
                // carrier-type path does.
                RecipeSelection = string.IsNullOrEmpty(name) ? Recipes[0] :
                    Recipes.FirstOrDefault(x => x == name) ?? Recipes[0];
            }
        }
        public void UpdateCurrentRecipe(string name)
        {
            // Null or empty names are ignored; otherwise the name is the only argument of
            // UpdateTMRecipe.
            if (string.IsNullOrEmpty(name)) return;
            WcfClient.Instance.InvokeService_DoOperation(RtOperation.UpdateTMRecipe.ToString(), name);
        }
        public void UpdateCurrentMagazine(string id)
        {
            if (string.IsNullOrEmpty(id)) return;
            // Re-fetches the config instead of reusing the copy from UpdateMagazine, so only the
            // current id changes against the server's latest content before the whole XML is sent
            // back.
            string content = UiApplication.Instance.WCF.Query.GetMagazineConfig();
            _xmlFileMagazine.Init(content);
            _xmlFileMagazine.SetCurrentMagazineId(id);
            WcfClient.Instance.InvokeService_DoOperation(RtOperation.UpdateMagazineConfig.ToString(), _xmlFileMagazine.GetContent());
        }

        private void DeviceOperation(object param)
        {
            object[] values = (object[])param;
            // The whole array is forwarded as the DeviceOp arguments; this length check runs only
            // in debug builds.
            Debug.Assert(values.Length >= 2);

            UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.DeviceOp.ToString(), values);
        }

        private void SetConfig(object param)
        {
            object[] values = (object[])param;
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.SetConfig.ToString(), values[0], values[1]);
            // Re-polls the config and reloads both lists, so the view shows the value just
            // written.
            UpdateConfig();
        }

        private void Reset(object param)
        {
            // The parameter's string form names the target device, and Reset is the operation.
            UiApplication.Instance.WCF.InvokeService_DoOperation(RtOperation.DeviceOp.ToString(), param.ToString(), AITStatisticsOperation.Reset.ToString());
        }

        public MagazineNodeItem GetTmRecipe(string name)
        {
            return _xmlFileMagazine.GetRecipeByName(name);
        }

        public void UpdateConfig()
        {
            UpdateAllConfig();
            ConfigFeedback.Update(UiApplication.Instance.WCF.Query.PollConfig(ConfigFeedback.GetKeys()));
            ConfigSetPoint.Update(UiApplication.Instance.WCF.Query.PollConfig(ConfigSetPoint.GetKeys()));
            // With no magazine type selected, "" is passed, which UpdateMagazine turns into the
            // config's current id.
            UpdateMagazine(_magazineTypeSelection == null ? "" : _magazineTypeSelection.Id);
            UpdateRecipe(_recipeSelection);
            // Runs last, so bindings see the polled values and the rebuilt lists together.
            InvokeAllPropertyChanged();
        }

        private void Invoke(object param)
        {
            // "Op" sends Op alone and "Op,Arg" sends Op with Arg; parts are not trimmed, and three
            // or more parts send nothing.
            string[] values = param.ToString().Split(',');
            if (values.Length == 1)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(values[0]);
            }
            else if (values.Length == 2)
            {
                UiApplication.Instance.WCF.Invoker.DoOperation(values[0], values[1]);
            }

        }
        private void InvokeInitAll(object param)
        {
            // Only Cancel stops here; OK sends InitAllTMRailModules with no arguments.
            if (MessageBox.Show(Properties.Resources.TMViewModelBase_InvokeInitAll_Confirm, Properties.Resources.TMViewModelBase_InvokeInitAll,
                            MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                return;

            UiApplication.Instance.WCF.Invoker.DoOperation(RtOperation.InitAllTMRailModules.ToString());
        }
    }
}
