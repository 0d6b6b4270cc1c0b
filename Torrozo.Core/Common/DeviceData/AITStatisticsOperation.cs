namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// Operations on a device's usage statistics.
    /// </summary>
    public enum AITStatisticsOperation
    {
        Reset,
    }
}
