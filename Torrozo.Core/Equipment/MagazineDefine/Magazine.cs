using System.Runtime.Serialization;

namespace Torrozo.Core.Equipment.MagazineDefine
{
    /// <summary>
    /// A magazine at a station: its type and what each slot holds.
    /// </summary>
    [DataContract]
    public class Magazine
    {
        [DataMember]
        public MagazineType Type { get; set; }

        [DataMember]
        public SubstrateType[] SubstrateTypeArray { get; set; }
    }
}
