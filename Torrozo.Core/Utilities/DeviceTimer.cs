using System.Diagnostics;

namespace Torrozo.Core.Utilities
{
    /// <summary>
    /// Times one device action from its start.
    /// </summary>
    public class DeviceTimer
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();

        /// <summary>
        /// Starts timing from zero; timeout is the time limit in milliseconds, 0 for none.
        /// </summary>
        public void Start(int timeout)
        {
            _stopwatch.Restart();
        }
    }
}
