using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// The throttle valve: its control mode, set points and feedback; State 1 is OK.
    /// </summary>
    [DataContract]
    public class AITThrottleValveData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public string TextMode { get; set; }

        [DataMember]
        public double PositionSetPoint { get; set; }

        [DataMember]
        public double PressureSetPoint { get; set; }

        [DataMember]
        public double PositionFeedback { get; set; }

        [DataMember]
        public double PressureFeedback { get; set; }

        [DataMember]
        public int State { get; set; }
    }
}
