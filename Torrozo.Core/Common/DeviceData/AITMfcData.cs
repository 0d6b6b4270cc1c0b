using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A mass flow controller: its flow set point and feedback.
    /// </summary>
    [DataContract]
    public class AITMfcData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public double SetPoint { get; set; }

        [DataMember]
        public double FeedBack { get; set; }

        [DataMember]
        public string Unit { get; set; }
    }
}
