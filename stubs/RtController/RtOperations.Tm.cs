// Stand-in for the tool's runtime controller (RT): the transfer module (TM) operations.
using System.Collections.Generic;
using Torrozo.Core.Common.DeviceData;

namespace RtController
{
    /// <summary>
    /// The TM operations that carry a value. StopTMLineLoadSubstrate, InitAllTMRailModules, the slot
    /// set points, the platform reset and the device operations other than a trigger's are only
    /// recorded.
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
        /// ("platform", handshake, "true"|"false") switches the platform output of the handshake;
        /// ("platform", SET_POINT, whole magazine config, recipe id) takes the uploaded config.
        /// </summary>
        public void TM_OPERATION(object[] args)
        {
            string operation = (string)args[1];
            string output;
            lock (_state.Locker)
            {
                if (PlatformOutputs.TryGetValue(operation, out output))
                    typeof(AITTransferPlatformData).GetProperty(output).SetValue(_state.Data[PlatformKey], bool.Parse((string)args[2]), null);
                else if (operation == AITTransferPlatformOperation.SET_POINT.ToString())
                    _state.MagazineXml = (string)args[2];
            }
        }

        /// <summary>
        /// (device, operation, values...): TrigOn and TrigOff switch a trigger's status.
        /// </summary>
        public void DeviceOp(object[] args)
        {
            object device;
            lock (_state.Locker)
            {
                if (_state.Data.TryGetValue("Device.System." + args[0], out device) && device is AITTrigData)
                    ((AITTrigData)device).Status = (string)args[1] == AITTRIGOperation.TrigOn.ToString();
            }
        }
    }
}
