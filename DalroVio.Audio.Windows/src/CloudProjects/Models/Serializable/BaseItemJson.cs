/*
 * Common fields of the JSON form of tree items. The attribute routes deserialization through
 * BaseItemJsonConverter, which picks folder or project because this class is abstract.
 */
using Newtonsoft.Json;
using DalroVio.Audio.Windows.CloudProjects.Models.Serializable.Converters;
using System;

namespace DalroVio.Audio.Windows.CloudProjects.Models.Serializable
{
    [JsonConverter(typeof(BaseItemJsonConverter))]
    public abstract class BaseItemJson
    {
        public Guid ID
        {
            get; set;
        }
        public string Name
        {
            get; set;
        }
        public DateTime Creation
        {
            get; set;
        }
        public DateTime LastModifiedDateTime
        {
            get; set;
        }
        public bool IsDeleted
        {
            get; set;
        }
    }
}
