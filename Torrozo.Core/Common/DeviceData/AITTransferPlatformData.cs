/*
 * Carries the transfer platform's handshake lines as a data contract: the EMO input and the
 * outputs for init, feeding, chamber opened or closed, mode and auto start or stop requests, and
 * the material-cleared confirmation.
 */
using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// The handshake signals between the transfer platform and the chamber.
    /// </summary>
    [DataContract]
    public class AITTransferPlatformData
    {
        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool DI_EMO { get; set; }

        [DataMember]
        public bool DO_TM_Init { get; set; }

        /// <summary>
        /// The doubled and trailing underscores are part of the member names sent over the wire, so
        /// renaming a property breaks the contract.
        /// </summary>
        [DataMember]
        public bool DO_ask__feeding_ { get; set; }

        [DataMember]
        public bool DO_chamber_opened { get; set; }

        [DataMember]
        public bool DO_chamber_closed { get; set; }

        [DataMember]
        public bool DO_TM_Ask_auto_model { get; set; }

        [DataMember]
        public bool DO_TM_Ask_manual_model { get; set; }

        [DataMember]
        public bool DO_TM_Ask__auto_start { get; set; }

        [DataMember]
        public bool DO_TM_Ask__auto_stop { get; set; }

        [DataMember]
        public bool DO_Confirm_material_has_been_cleared { get; set; }
    }
}
