using System.Runtime.Serialization;

namespace Torrozo.Core.Equipment.MagazineDefine
{
    /// <summary>
    /// What a magazine slot holds.
    /// </summary>
    [DataContract]
    public enum SubstrateType
    {
        [EnumMember] None,
        [EnumMember] Wafer,
    }
}
