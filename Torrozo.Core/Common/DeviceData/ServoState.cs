namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// The state of a servo motor.
    /// </summary>
    public enum ServoState
    {
        Initializing,
        Busy,
        Transitional,
        Operational,
        Homed,
        SwitchOn,
        Warning,
        SearchHome,
        Home,
        Homing,
        Ready,
        Running,
        Fault,
        Disable,
    }
}
