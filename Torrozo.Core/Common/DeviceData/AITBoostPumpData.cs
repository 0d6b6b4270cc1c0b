using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// The booster pump: whether it runs and its pressure set point.
    /// </summary>
    [DataContract]
    public class AITBoostPumpData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool IsRunning { get; set; }

        [DataMember]
        public double PressureSetPoint { get; set; }
    }
}
