namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// Handshakes and set points of the transfer platform.
    /// </summary>
    public enum AITTransferPlatformOperation
    {
        INIT,
        ASK_FEEDING_FINISH,
        CHAMBER_OPEN,
        CHAMBER_CLOSE,
        REQ_AUTO_MODE,
        REQ_MANUAL_MODE,
        REQ_AUTOMATIC_START,
        REQ_AUTOMATIC_STOP,
        CONFIRM_MATERIAL_CLEARED,
        IN_IN_SET_POINT,
        IN_OUT_SET_POINT,
        SET_POINT,
        StartTMInit,
        ConfirmMaterialCleared,
    }
}
