namespace Torrozo.Platform
{
    /// <summary>
    /// How the RF match behaves during a process.
    /// </summary>
    public enum RfMatchModeProcess
    {
        PRESET,
        HOLD,
    }
}
