namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// How the chamber pressure is controlled, and which pump signals exist.
    /// </summary>
    public class PressureControlConfigValue
    {
        public bool EnableThrottleValve { get; set; }

        public bool PumpEnableN2Pressure { get; set; }

        public bool PumpEnableWaterFlow { get; set; }

        public bool EnableBoosterPump { get; set; }

        public bool IsIndependentControl { get; set; }
    }
}
