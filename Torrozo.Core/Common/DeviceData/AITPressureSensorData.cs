using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A pressure sensor of a gas line: its reading and unit.
    /// </summary>
    [DataContract]
    public class AITPressureSensorData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public double FeedBack { get; set; }

        [DataMember]
        public string Unit { get; set; }
    }
}
