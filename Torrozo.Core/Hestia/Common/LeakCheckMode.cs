using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// What a leak check covers.
    /// </summary>
    [DataContract]
    public enum LeakCheckMode
    {
        [EnumMember] ChamberOnly,
        [EnumMember] ChamberAndGasLine,
    }
}
