namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// Operations of the RF generator; the member name is what the runtime receives.
    /// </summary>
    public enum AITRfOperation
    {
        PowerOn,
        RfOnOff,
        SwitchOutput,
        SetPower,
        SetMatchMode,
        SetMatchPositionC1,
        SetMatchPositionC2,
        SET_CONTINUOUS_POWER,
        SET_MATCH_MODE_PROCESS,
        SET_MATCH_POSITION_C1,
        SET_MATCH_POSITION_C2,
        SET_MODE_CONTINUOUS_OR_PULSING,
        SET_PULSING,
    }
}
