using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// The chamber lid: whether it is open or closed.
    /// </summary>
    [DataContract]
    public class AITLidData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool IsOpen { get; set; }

        [DataMember]
        public bool IsClose { get; set; }
    }
}
