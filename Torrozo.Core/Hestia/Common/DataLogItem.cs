using System;
using System.Runtime.Serialization;

namespace Torrozo.Hestia.Common
{
    /// <summary>
    /// One recorded recipe run: its id, the recipe and the time span of its data.
    /// </summary>
    [DataContract]
    public class DataLogItem
    {
        [DataMember]
        public string RecipeRunGuid { get; set; }

        [DataMember]
        public string DataLogName { get; set; }

        [DataMember]
        public string RecipeName { get; set; }

        [DataMember]
        public DateTime BeginTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }
}
