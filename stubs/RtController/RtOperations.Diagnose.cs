// Stand-in for the tool's runtime controller (RT): the diagnose screen's leak check and RF operations.
using System;
using System.Globalization;
using System.Linq;
using Torrozo.Core.Common.DeviceData;
using Torrozo.Hestia.Common;

namespace RtController
{
    public partial class RtOperations
    {
        private const string PmStatusKey = "Chamber.PmStatus";

        /// <summary>
        /// Pump-down time, leak-check time, mode, gas lines 1..5: the chamber goes into LeakCheck
        /// and the check is kept, running, under a new Id.
        /// </summary>
        public void RfLeakCheck(object[] args)
        {
            var item = new LeakCheckResultItem
            {
                Id = Guid.NewGuid().ToString(),
                LeakCheckTime = DateTime.Now,
                PumpDownTime = int.Parse((string)args[0], CultureInfo.InvariantCulture),
                CheckTime = int.Parse((string)args[1], CultureInfo.InvariantCulture),
                Mode = (string)args[2],
                Status = "Running",
            };
            lock (_state.Locker)
            {
                _state.LeakChecks.Add(item);
                _state.Data[PmStatusKey] = (int)PMState.LeakCheck;
            }
        }

        /// <summary>
        /// The running check is marked aborted and the chamber is idle again.
        /// </summary>
        public void AbortLeakCheck(object[] args)
        {
            lock (_state.Locker)
            {
                foreach (var item in _state.LeakChecks.Where(l => l.Status == "Running"))
                    item.Status = "Aborted";
                if (Equals(_state.Data[PmStatusKey], (int)PMState.LeakCheck))
                    _state.Data[PmStatusKey] = (int)PMState.Idle;
            }
        }

        public void DeleteLeakCheckById(object[] args)
        {
            lock (_state.Locker)
            {
                _state.LeakChecks.RemoveAll(l => l.Id == (string)args[0]);
            }
        }

        /// <summary>
        /// Device, operation, value: writes the value into the device's RF data.
        /// </summary>
        public void RfOperation(object[] args)
        {
            string value = (string)args[2];
            lock (_state.Locker)
            {
                var rf = (AITRfData)_state.Data["Device.System." + args[0]];
                switch ((string)args[1])
                {
                    case "PowerOn":
                        rf.IsRfOn = bool.Parse(value);
                        break;
                    case "SetPower":
                        rf.PowerSetPoint = double.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "SetMatchMode":
                        rf.MatchMode = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "SetMatchPositionC1":
                        rf.MatchPositionC1SetPoint = double.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "SetMatchPositionC2":
                        rf.MatchPositionC2SetPoint = double.Parse(value, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }
    }
}
