/*
 * Data-contract snapshot of a named cylinder device that reports, as four separate flags, whether
 * its up, down, left and right end sensors signal.
 */
using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A cylinder with its four end-position sensors.
    /// </summary>
    [DataContract]
    public class AITCylinderData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool UpPositionFeedback { get; set; }

        [DataMember]
        public bool DownPositionFeedback { get; set; }

        [DataMember]
        public bool LeftPositionFeedback { get; set; }

        [DataMember]
        public bool RightPositionFeedback { get; set; }
    }
}
