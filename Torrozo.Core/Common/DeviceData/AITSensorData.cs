using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A digital sensor: whether it is on.
    /// </summary>
    [DataContract]
    public class AITSensorData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool Value { get; set; }
    }
}
