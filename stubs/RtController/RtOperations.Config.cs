// Stand-in for the tool's runtime controller (RT): config writes and device statistics resets.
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
    }
}
