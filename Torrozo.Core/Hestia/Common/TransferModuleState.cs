using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// The transfer module's state as the job screen reads TMStateValue.
    /// </summary>
    [DataContract]
    public enum TransferModuleState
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
