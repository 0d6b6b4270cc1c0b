using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// The state of the ATM job.
    /// </summary>
    [DataContract]
    public enum ATMJobState
    {
        [EnumMember] Idle,
        [EnumMember] Auto,
        [EnumMember] Running,
    }
}
