/*
 * Carries one servo motor's status as a data contract: its raw state and status text, flags for
 * alarm, servo, pulse, origin, brake relay and the up, down, left and right moves, and its
 * position, speed set point and pulse feedback. The class is public and marked DataContract, so
 * KnownTypes lists it and its List for object-typed service calls.
 */
using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// A servo motor: its state, alarms, brake, position and speed.
    /// </summary>
    [DataContract]
    public class AITServoMotorData
    {
        [DataMember]
        public string DeviceName { get; set; }

        /// <summary>
        /// A raw number beside the separate text in StringStatus; this class maps neither to the
        /// other.
        /// </summary>
        [DataMember]
        public int State { get; set; }

        [DataMember]
        public string StringStatus { get; set; }

        [DataMember]
        public bool IsAlarm { get; set; }

        [DataMember]
        public bool IsServoOn { get; set; }

        [DataMember]
        public bool IsPulseOn { get; set; }

        [DataMember]
        public bool IsWithoutOrigin { get; set; }

        [DataMember]
        public bool IsBrakeRelayOn { get; set; }

        [DataMember]
        public bool IsEnableBrakeRelay { get; set; }

        [DataMember]
        public bool IsEnableUpDown { get; set; }

        [DataMember]
        public bool IsEnableLeftRight { get; set; }

        [DataMember]
        public bool IsMoveUp { get; set; }

        [DataMember]
        public bool IsMoveDown { get; set; }

        [DataMember]
        public bool IsMoveLeft { get; set; }

        [DataMember]
        public bool IsMoveRight { get; set; }

        [DataMember]
        public bool IsForSlot { get; set; }

        [DataMember]
        public double PositionFeedback { get; set; }

        [DataMember]
        public double ServoSpeedSetPoint { get; set; }

        /// <summary>
        /// Pulse count read back, an int, unlike the double PositionFeedback.
        /// </summary>
        [DataMember]
        public int PulseFeedback { get; set; }
    }
}
