/*
 * Newtonsoft converter that reads a BaseItemJson whose concrete type is not known in advance.
 * Writing is left to the default serializer, since CanWrite is false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace DalroVio.Audio.Windows.CloudProjects.Models.Serializable.Converters
{
    public class BaseItemJsonConverter : JsonConverter
    {
        private static readonly JsonSerializerSettings SpecifiedSubclassConversion = new JsonSerializerSettings() { ContractResolver = new BaseSpecifiedConcreteClassConverter() };

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(BaseItemJson).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// The whole object is loaded first, and its keys decide the type. An object with an
        /// "Items" key, matched case-sensitively, becomes FolderJson even if the value is null; any
        /// other object becomes ProjectJson. Populate then fills the chosen instance, and nested
        /// items pass through this converter again.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jo = JObject.Load(reader);
            BaseItemJson target;
            if (!jo.ContainsKey("Items"))
            {
                target = new ProjectJson();
            }
            else
            {
                target = new FolderJson();
            }
            serializer.Populate(jo.CreateReader(), target);
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
