/*
 * One stored leak-check record as GetHistoryLeakCheck returns it: when it ran, the mode, the
 * pump-down and check durations, the begin and end pressures, the leak rate and a status text.
 */
using System;
using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// One leak check and its result, as the runtime keeps them.
    /// </summary>
    [DataContract]
    public class LeakCheckResultItem
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public DateTime LeakCheckTime { get; set; }

        /// <summary>
        /// Mode is a string, not LeakCheckMode, so whatever text the runtime stored comes through
        /// unchanged.
        /// </summary>
        [DataMember]
        public string Mode { get; set; }

        [DataMember]
        public int PumpDownTime { get; set; }

        [DataMember]
        public int CheckTime { get; set; }

        [DataMember]
        public double BeginPressure { get; set; }

        [DataMember]
        public double EndPressure { get; set; }

        [DataMember]
        public double LeakRate { get; set; }

        [DataMember]
        public string Status { get; set; }
    }
}
