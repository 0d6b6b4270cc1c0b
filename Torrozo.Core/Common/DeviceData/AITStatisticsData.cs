using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A device's usage statistics since its last reset.
    /// </summary>
    [DataContract]
    public class AITStatisticsData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public int UsageCount { get; set; }

        [DataMember]
        public double UsageHours { get; set; }

        [DataMember]
        public string LastResetTime { get; set; }
    }
}
