/*
 * Category of an EventItem, carried in its Type field.
 */
using System.Runtime.Serialization;

namespace Torrozo.Core.RT.Event
{
    [DataContract]
    public enum EventType
    {
        [EnumMember] Physical,
        [EnumMember] RecipeExec,
        [EnumMember] SystemError,
        [EnumMember] IODefineError,
        [EnumMember] ToUIMessage,
    }
}
