namespace Torrozo.Platform
{
    /// <summary>
    /// How the RF generator outputs.
    /// </summary>
    public enum RfMode
    {
        CONTINUOUS,
        PULSING,
    }
}
