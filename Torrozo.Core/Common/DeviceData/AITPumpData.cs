using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A pump: whether it runs.
    /// </summary>
    [DataContract]
    public class AITPumpData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool IsRunning { get; set; }
    }
}
