/*
 * Serializable state of one RF generator and its match, carried as data-contract members. It
 * implements INotifyPropertyChanged, but its auto-properties raise nothing when set. A change
 * reaches bindings only when InvokePropertyChanged is called with the property's name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrozo.Core.Common.DeviceData
{
    /// <summary>
    /// The RF generator and its match: set points, feedback, modes and the functions it has.
    /// </summary>
    [DataContract]
    public class AITRfData : INotifyPropertyChanged
    {
        /// <summary>
        /// The event is not a data member, so subscribers are not serialized with the data.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public bool IsRfOn { get; set; }

        [DataMember]
        public double PowerSetPoint { get; set; }

        [DataMember]
        public double PowerFeedback { get; set; }

        [DataMember]
        public double ReflectPower { get; set; }

        [DataMember]
        public double ScalePower { get; set; }

        [DataMember]
        public double DutySetPoint { get; set; }

        [DataMember]
        public double FrequencySetPoint { get; set; }

        [DataMember]
        public double MatchPositionC1SetPoint { get; set; }

        [DataMember]
        public double MatchPositionC2SetPoint { get; set; }

        [DataMember]
        public double MatchPositionC1Feedback { get; set; }

        [DataMember]
        public double MatchPositionC2Feedback { get; set; }

        /// <summary>
        /// 0 manual, 1 auto.
        /// </summary>
        [DataMember]
        public int MatchMode { get; set; }

        /// <summary>
        /// 1 continuous, else pulsing.
        /// </summary>
        [DataMember]
        public int WorkMode { get; set; }

        [DataMember]
        public string TextWorkMode { get; set; }

        [DataMember]
        public string TritonMatchProcessModeDisplay { get; set; }

        [DataMember]
        public bool EnableC1C2Position { get; set; }

        [DataMember]
        public bool EnableReflectPower { get; set; }

        [DataMember]
        public bool EnableVoltageCurrent { get; set; }

        /// <summary>
        /// Raises PropertyChanged for the given name with this object as sender, and does nothing
        /// when no one listens.
        /// </summary>
        public void InvokePropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a subscriber detaching between the check
            // and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
