/*
 * Holds process config values that SCValue fills under keys such as ProcessConfig_PurgeCycleCount,
 * converting each polled value to the property's type.
 */
namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// The process settings: purge cycles, pump and electrode temperature limits.
    /// </summary>
    public class ProcessConfigValue
    {
        public double ElectrodeTemperatureCriticalDefault { get; set; }

        /// <summary>
        /// The only int property here: Convert.ChangeType turns the text "3" into 3, but "3.5"
        /// throws FormatException.
        /// </summary>
        public int PurgeCycleCount { get; set; }

        public double PurgePumpPressure { get; set; }

        public double PurgePumpStableTime { get; set; }

        public double PurgePumpTimeLimit { get; set; }

        public double PurgeVentTime { get; set; }

        public double PurgeVentTimeLimit { get; set; }

        public double PumpValveCloseDelayTime { get; set; }

        public double ElectrodeTemperatureAlarmRange { get; set; }

        public double ElectrodeTemperatureAlarmTime { get; set; }
    }
}
