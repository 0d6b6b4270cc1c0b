/*
 * Names the operations that DoOperation sends. Data contract enums travel by member name, so
 * renaming a member changes what the runtime receives, while reordering members does not. The
 * members are in alphabetical order and mix casing styles, and each one is sent spelled exactly as
 * it stands.
 */
using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// The operations the runtime takes through DoOperation; the member name is what it receives.
    /// </summary>
    [DataContract]
    public enum RtOperation
    {
        /// <summary>
        /// ABORT, JobAbort and RecipeAbort are three distinct names, and each is sent as its own
        /// operation.
        /// </summary>
        [EnumMember] ABORT,
        [EnumMember] AbortLeakCheck,
        [EnumMember] CYCLE_PURGE,
        /// <summary>
        /// DEVICE_OPERATION, Device and DeviceOp are likewise separate members, so choose the name
        /// the runtime expects.
        /// </summary>
        [EnumMember] DEVICE_OPERATION,
        [EnumMember] DeleteLeakCheck,
        [EnumMember] DeleteLeakCheckById,
        [EnumMember] Device,
        [EnumMember] DeviceOp,
        [EnumMember] DoLeakCheck,
        [EnumMember] GAS_FLOW,
        [EnumMember] InitAllTMRailModules,
        [EnumMember] JobAbort,
        [EnumMember] JobAuto,
        [EnumMember] JobManual,
        [EnumMember] JobStart,
        [EnumMember] JobStop,
        [EnumMember] LOAD_CONFIG,
        [EnumMember] MDO_POWER_ON_RF,
        [EnumMember] MagazineConfigUpload,
        [EnumMember] MagazineTaskTest,
        [EnumMember] OPERATION_MODULE_INIT_DATA,
        [EnumMember] PMOffLine,
        [EnumMember] PMOnLine,
        [EnumMember] PUMP,
        [EnumMember] PedestalPmToLoaderbotArmStickRecoved,
        [EnumMember] RecipeAbort,
        [EnumMember] RecipeResume,
        /// <summary>
        /// Reset and ResetHardwareStatisticsData are different operations.
        /// </summary>
        [EnumMember] Reset,
        [EnumMember] ResetHardwareStatisticsData,
        [EnumMember] RfLeakCheck,
        [EnumMember] RfOperation,
        [EnumMember] SET_FLOW,
        [EnumMember] SKIP_TO_NEXT_STEP,
        [EnumMember] START_RECIPE,
        [EnumMember] STOP_RECIPE,
        [EnumMember] SYSTEM_CONFIG_CHANGED,
        [EnumMember] SelectAtmMagazineType,
        [EnumMember] SelectPMRecipe,
        [EnumMember] SetAtmData,
        [EnumMember] SetConfig,
        [EnumMember] SetSystemConfig,
        [EnumMember] StopTMLineLoadSubstrate,
        [EnumMember] TMUpdateConfig,
        [EnumMember] TM_OPERATION,
        [EnumMember] UpdateMagazineConfig,
        [EnumMember] UpdateTMRecipe,
        [EnumMember] VENT,
    }
}
