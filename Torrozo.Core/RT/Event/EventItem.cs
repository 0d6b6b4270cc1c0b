using System;
using System.Runtime.Serialization;

namespace Torrozo.Core.RT.Event
{
    /// <summary>
    /// One event of the runtime or of the UI: what happened, when, how severe, and its texts in
    /// each language.
    /// </summary>
    [DataContract]
    public class EventItem
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string EventEnum { get; set; }

        [DataMember]
        public EventType Type { get; set; }

        [DataMember]
        public EventLevel Level { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Explaination { get; set; }

        [DataMember]
        public string GlobalDescription_en { get; set; }

        [DataMember]
        public string GlobalDescription_zh { get; set; }

        [DataMember]
        public DateTime OccuringTime { get; set; }

        [DataMember]
        public object ObjData { get; set; }
    }
}
