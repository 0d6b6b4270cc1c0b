namespace Torrozo.Platform
{
    /// <summary>
    /// How the throttle valve controls the chamber.
    /// </summary>
    public enum PressureCtrlMode
    {
        PRESSURE_MODE,
        POSITION_MODE,
    }
}
