/*
 * Scheduler unit states as a data contract, sent by member name; KnownTypes adds this enum and its
 * List to each serializer.
 */
using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// The state of a scheduler unit.
    /// </summary>
    [DataContract]
    public enum SchedulerUnitState
    {
        [EnumMember] Uninit,
        [EnumMember] Init,
        [EnumMember] WaitForStart,
        [EnumMember] Cycling,
        [EnumMember] Parallel,
        [EnumMember] Pause,
        [EnumMember] Abort,
        [EnumMember] Error,
    }
}
