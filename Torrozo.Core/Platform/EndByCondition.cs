namespace Torrozo.Platform
{
    /// <summary>
    /// What ends a manual RF power-on.
    /// </summary>
    public enum EndByCondition
    {
        TIME,
        HEAT_UP,
    }
}
