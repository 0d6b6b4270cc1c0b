namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// Operations of the chamber lid.
    /// </summary>
    public enum AITLidOperation
    {
        OpenLid,
        CloseLid,
    }
}
