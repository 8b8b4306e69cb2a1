/*
 * Shared base for the JSON forms of tree items, with the fields every folder and project has in
 * common.
 */
using System;
using DalroVio.Audio.Projects.Cloud.Models.Serializable.Converters;

using Newtonsoft.Json;

namespace DalroVio.Audio.Projects.Cloud.Models.Serializable
{
#pragma warning disable 618
    /// <summary>
    /// Deserialization goes through BaseItemJsonConverter. Warning 618, about use of an obsolete
    /// member, is suppressed around this attribute.
    /// </summary>
    [JsonConverter(typeof(BaseItemJsonConverter))]
    public abstract class BaseItemJson
#pragma warning restore 618
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public DateTime Creation { get; set; }

        public DateTime LastModifiedDateTime { get; set; }

        public bool IsDeleted { get; set; }
    }
}
