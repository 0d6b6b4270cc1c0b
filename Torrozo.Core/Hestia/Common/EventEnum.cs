using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// Events that the UI treats apart.
    /// </summary>
    [DataContract]
    public enum EventEnum
    {
        [EnumMember] RECIPE_FUNCIONAL_STOP,
        [EnumMember] USR_LOADERROBOTARM_STICK_SLIP,
    }
}
