/*
 * Severity of an EventItem; INFO is an alias of Info.
 */
using System.Runtime.Serialization;

namespace Torrozo.Core.RT.Event
{
    [DataContract]
    public enum EventLevel
    {
        [EnumMember] Info,
        [EnumMember] Warn,
        [EnumMember] Error,
        INFO = Info,
    }
}
