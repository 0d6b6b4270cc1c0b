namespace Torrozo.Core.RT.SCCore
{
    /// <summary>
    /// The electrode cooling settings.
    /// </summary>
    public class CoolingConfigValue
    {
        public bool EnableElectrodeTcLeftAsControlTc { get; set; }

        public double ElectrodeCriticalTemperatureManualProcess { get; set; }
    }
}
