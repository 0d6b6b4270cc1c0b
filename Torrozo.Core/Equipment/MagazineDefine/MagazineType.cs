using System.Runtime.Serialization;

namespace Torrozo.Core.Equipment.MagazineDefine
{
    /// <summary>
    /// A kind of magazine (carrier): its id, name and number of slots.
    /// </summary>
    [DataContract]
    public class MagazineType
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Slot { get; set; }
    }
}
