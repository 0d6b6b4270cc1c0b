using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// The transfer module's state as the auto operation screen reads TMStateValue.
    /// </summary>
    [DataContract]
    public enum TransferState
    {
        [EnumMember] IDLE,
        [EnumMember] INIT,
        [EnumMember] AUTOMODE,
        [EnumMember] MANUALTOAUTO,
        [EnumMember] AUTOONGOING,
        [EnumMember] AUTOMODETOMANUAL,
        [EnumMember] MATERIAL_CLEARED,
    }
}
