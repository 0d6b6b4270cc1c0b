namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// Operations of a trigger output.
    /// </summary>
    public enum AITTRIGOperation
    {
        TrigOn,
        TrigOff,
    }
}
