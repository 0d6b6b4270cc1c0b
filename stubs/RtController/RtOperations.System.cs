// Stand-in for the tool's runtime controller (RT): the job, selection, PM online and system config
// operations of the system screens (job overview, FA).
using System.Linq;
using System.Xml.Linq;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Core.Equipment.MagazineDefine;
using Torrozo.Hestia.Common;

namespace RtController
{
    public partial class RtOperations
    {
        /// <summary>
        /// The job state is kept as the int of its ATMJobState, as the job screen reads it: auto
        /// leaves it Auto, where the screen offers Manual, and manual leaves it Idle, where it
        /// offers Auto and Start.
        /// </summary>
        public void JobAuto(object[] args)
        {
            SetSystemData("System.JobState", (int)ATMJobState.Auto);
            SetSystemData("System.IsAutoMode", true);
        }

        public void JobManual(object[] args)
        {
            SetSystemData("System.JobState", (int)ATMJobState.Idle);
            SetSystemData("System.IsAutoMode", false);
        }

        public void JobStart(object[] args)
        {
            SetSystemData("System.JobState", (int)ATMJobState.Running);
        }

        public void JobStop(object[] args)
        {
            SetSystemData("System.JobState", (int)ATMJobState.Idle);
        }

        public void JobAbort(object[] args)
        {
            SetSystemData("System.JobState", (int)ATMJobState.Idle);
        }

        public void PMOnLine(object[] args)
        {
            SetSystemData("Chamber.IsPmOnline", true);
        }

        public void PMOffLine(object[] args)
        {
            SetSystemData("Chamber.IsPmOnline", false);
        }

        /// <summary>
        /// args: the magazine type's name.
        /// </summary>
        public void SelectAtmMagazineType(object[] args)
        {
            SelectMagazineType("Name", (string)args[0]);
        }

        /// <summary>
        /// The magazine type whose attribute (Name or Id) has the value becomes the selected TM
        /// recipe, and its type from the magazine XML comes back as the feedback (null when the XML
        /// has none such; the selection is then the value).
        /// </summary>
        private void SelectMagazineType(string attribute, string value)
        {
            MagazineType type = null;
            lock (_state.Locker)
            {
                var element = string.IsNullOrEmpty(_state.MagazineXml) ? null : XDocument.Parse(_state.MagazineXml).Root
                    .Elements("MagazineType").FirstOrDefault(e => (string)e.Attribute(attribute) == value);
                if (element != null)
                    type = new MagazineType { Id = (string)element.Attribute("Id"), Name = (string)element.Attribute("Name"), Slot = (int?)element.Attribute("Slot") ?? 0 };
            }
            SetSystemData("System.SelectedTMRecipeName", type == null ? value : type.Name);
            SetSystemData("System.MagazineSelectionFeedback", type);
        }

        /// <summary>
        /// args: the recipe name, which comes back as the selection and its feedback.
        /// </summary>
        public void SelectPMRecipe(object[] args)
        {
            SetSystemData("System.SelectedPMRecipeName", args[0]);
            SetSystemData("System.RecipeSelectionFeedback", args[0]);
        }

        /// <summary>
        /// args: device, operation (StartTMInit or ConfirmMaterialCleared), "true" or "false";
        /// sets the matching output of the device's transfer platform data.
        /// </summary>
        public void SetAtmData(object[] args)
        {
            bool value = bool.Parse((string)args[2]);
            lock (_state.Locker)
            {
                var data = (AITTransferPlatformData)_state.Data["Device.Platform." + args[0]];
                if ((string)args[1] == AITTransferPlatformOperation.StartTMInit.ToString())
                    data.DO_TM_Init = value;
                else if ((string)args[1] == AITTransferPlatformOperation.ConfirmMaterialCleared.ToString())
                    data.DO_Confirm_material_has_been_cleared = value;
            }
        }

        /// <summary>
        /// args: config key, value.
        /// </summary>
        public void SYSTEM_CONFIG_CHANGED(object[] args)
        {
            _state.SetConfig((string)args[0], args[1]);
        }

        private void SetSystemData(string key, object value)
        {
            lock (_state.Locker)
            {
                _state.Data[key] = value;
            }
        }
    }
}
