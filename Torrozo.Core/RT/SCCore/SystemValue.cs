namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// The system settings: modes, alarm limits, vent and pump times, counters, RF match.
    /// </summary>
    public class SystemValue
    {
        public bool IsAtmCycleMode { get; set; }

        public bool IsTestMode { get; set; }

        public bool IsMesMode { get; set; }

        public double GasFlowPressureAlarmRange { get; set; }

        public double GasFlowPressureAlarmTime { get; set; }

        public double RfPowerAlarmRange { get; set; }

        public double RfPowerAlarmTime { get; set; }

        public double VentTime { get; set; }

        public double VentTimeLimit { get; set; }

        public double VentDelayTime { get; set; }

        public int TotalBatchCount { get; set; }

        /// <summary>
        /// Reset times are strings, not DateTime, so they hold whatever text was set.
        /// </summary>
        public string TotalBatchCountResetTime { get; set; }

        public int TotalProcessedMaterialCount { get; set; }

        public string TotalProcessedMaterialCountResetTime { get; set; }

        public double PumpBasePressure { get; set; }

        public double PumpTimeLimit { get; set; }

        /// <summary>
        /// This is an int like AITRfData.MatchMode, whose values are documented there as 0 manual
        /// and 1 auto.
        /// </summary>
        public int MatchMode { get; set; }

        public double MatchPositionC1 { get; set; }

        public double MatchPositionC2 { get; set; }
    }
}
