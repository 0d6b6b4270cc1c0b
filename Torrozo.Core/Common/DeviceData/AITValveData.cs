using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A valve: whether it is open, and whether it was told to open.
    /// </summary>
    [DataContract]
    public class AITValveData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool IsOpen { get; set; }

        [DataMember]
        public bool SetPoint { get; set; }
    }
}
