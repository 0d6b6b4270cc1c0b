using System;
using System.Runtime.Serialization;

namespace Torrozo.Core.UI.ControlDataContext
{
    /// <summary>
    /// One recorded sample of one data key.
    /// </summary>
    [DataContract]
    public class HistoryDataItem
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public DateTime Time { get; set; }

        [DataMember]
        public double Value { get; set; }
    }
}
