// Stand-in for the tool's runtime controller (RT): config writes and the device statistics.
using System;
using Torrozo.Core.Common.DeviceData;

namespace RtController
{
    public partial class RtOperations
    {
        /// <summary>
        /// "Group_Item", value.
        /// </summary>
        public void SetSystemConfig(object[] args)
        {
            _state.SetConfig((string)args[0], args[1]);
        }

        /// <summary>
        /// "Group_Item", value.
        /// </summary>
        public void SetConfig(object[] args)
        {
            _state.SetConfig((string)args[0], args[1]);
        }

        /// <summary>
        /// Device, "Reset": the device's usage statistics start again from now.
        /// </summary>
        public void ResetHardwareStatisticsData(object[] args)
        {
            lock (_state.Locker)
            {
                var statistics = (AITStatisticsData)_state.Data["Device.System." + args[0]];
                statistics.UsageCount = 0;
                statistics.UsageHours = 0;
                statistics.LastResetTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        /// <summary>
        /// A recipe run counts one batch and one processed material, and one use of the RF
        /// generator and of the pump.
        /// </summary>
        private void CountRecipeRun()
        {
            lock (_state.Locker)
            {
                _state.Config["System_TotalBatchCount"] = Convert.ToInt32(_state.Config["System_TotalBatchCount"]) + 1;
                _state.Config["System_TotalProcessedMaterialCount"] = Convert.ToInt32(_state.Config["System_TotalProcessedMaterialCount"]) + 1;
                ((AITStatisticsData)_state.Data["Device.System.RfGenerator"]).UsageCount++;
                ((AITStatisticsData)_state.Data["Device.System.PmPump"]).UsageCount++;
            }
        }
    }
}
