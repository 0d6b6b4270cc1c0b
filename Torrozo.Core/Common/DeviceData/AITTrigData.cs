using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A trigger output: Status is true while it is on.
    /// </summary>
    [DataContract]
    public class AITTrigData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool Status { get; set; }
    }
}
