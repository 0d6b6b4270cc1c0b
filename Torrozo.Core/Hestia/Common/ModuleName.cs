using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// The modules of the tool.
    /// </summary>
    [DataContract]
    public enum ModuleName
    {
        [EnumMember] PM,
        [EnumMember] TM,
        [EnumMember] System,
        [EnumMember] TransferModule,
        [EnumMember] ALL,
    }
}
