/*
 * The process module's states. The upper-case names are aliases that share the values of the
 * members above, so parsing either spelling gives the same state.
 */
using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// The process module's state; PmStatus carries its value. Each pair of names is one state.
    /// </summary>
    [DataContract]
    public enum PMState
    {
        [EnumMember] Init,
        [EnumMember] Idle,
        [EnumMember] Error,
        [EnumMember] PreProcess,
        [EnumMember] Process,
        [EnumMember] ProcessDone,
        [EnumMember] IsPumping,
        [EnumMember] Vent,
        [EnumMember] IsFlow,
        [EnumMember] IsRfPower,
        [EnumMember] CyclePurge,
        [EnumMember] LeakCheck,
        /// <summary>
        /// Because aliases share values, ToString on such a value may print either name; compare
        /// values, not names.
        /// </summary>
        INIT = Init,
        IDLE = Idle,
        ERROR = Error,
        /// <summary>
        /// PROCESSING, WAIT_PROCESS_FINISHED and STEP_RUNNING all equal Process, value 4.
        /// </summary>
        PROCESSING = Process,
        WAIT_PROCESS_FINISHED = Process,
        STEP_RUNNING = Process,
        PR_ENDED = ProcessDone,
        PUMPING = IsPumping,
        VENTING = Vent,
        GAS_FLOW = IsFlow,
        RF_ON = IsRfPower,
        CYCLE_PURGE = CyclePurge,
        LEAK_CHECK = LeakCheck,
    }
}
