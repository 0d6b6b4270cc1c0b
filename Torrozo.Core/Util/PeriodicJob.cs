using System;
using System.Threading;

namespace Torrozo.Core.Util
{
    /// <summary>
    /// Runs a job on its own thread every period (ms) until Stop is called or the job returns false.
    /// </summary>
    public class PeriodicJob
    {
        private readonly int _period;
        private readonly Func<bool> _job;
        private readonly Thread _thread;
        private readonly ManualResetEvent _stop = new ManualResetEvent(false);

        public PeriodicJob(int period, Func<bool> job, string name, bool isStartNow = false, bool isBackground = true)
        {
            _period = period;
            _job = job;
            _thread = new Thread(Loop) { Name = name, IsBackground = isBackground };
            if (isStartNow)
                Start();
        }

        public void Start()
        {
            if (!_thread.IsAlive)
                _thread.Start();
        }

        public void Stop()
        {
            _stop.Set();
        }

        private void Loop()
        {
            while (!_stop.WaitOne(_period))
            {
                if (!_job())
                    break;
            }
        }
    }
}
