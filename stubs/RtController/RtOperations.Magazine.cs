// Stand-in for the tool's runtime controller (RT): the magazine recipe and TM parameter operations.
using System;
using System.Globalization;
using System.Linq;
using Torrozo.Core.Common.DeviceData;

namespace RtController
{
    public partial class RtOperations
    {
        /// <summary>
        /// Keeps the whole magazine XML, which GetMagazineConfig then answers.
        /// </summary>
        public void MagazineConfigUpload(object[] args)
        {
            lock (_state.Locker)
            {
                _state.MagazineXml = (string)args[0];
            }
        }

        /// <summary>
        /// Arguments: device name, "MoveTo", speed, position. The named motor is at the position
        /// at once, with its pulse count.
        /// </summary>
        public void MagazineTaskTest(object[] args)
        {
            lock (_state.Locker)
            {
                var motor = _state.Data.Values.OfType<AITServoMotorData>().FirstOrDefault(m => m.DeviceName == (string)args[0]);
                if (motor == null)
                    throw new ArgumentException("No motor " + args[0]);
                MoveMotor(motor, Convert.ToDouble(args[3], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Arguments: the config key ("Group_Item") and its new value.
        /// </summary>
        public void TMUpdateConfig(object[] args)
        {
            _state.SetConfig((string)args[0], args[1]);
        }
    }
}
