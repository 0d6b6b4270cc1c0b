/*
 * The transfer module's states, printed by name. TransferModuleState repeats these names in the
 * same order, so a value cast from one enum to the other keeps its meaning.
 */
using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// The transfer module's state, printed by name.
    /// </summary>
    [DataContract]
    public enum TMState
    {
        [EnumMember] Idle,
        [EnumMember] Init,
        [EnumMember] AutoMode,
        [EnumMember] ManualToAuto,
        [EnumMember] AutoOngoing,
        [EnumMember] AutoModeToManual,
        [EnumMember] MaterialCleared,
        [EnumMember] WaitForMaterialClear,
        [EnumMember] WaitForRetrieveAck,
    }
}
