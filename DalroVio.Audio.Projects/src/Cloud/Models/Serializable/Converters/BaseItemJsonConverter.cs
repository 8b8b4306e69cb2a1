/*
 * Reads any BaseItemJson entry by choosing the concrete type from the JSON's shape: an object with
 * an "Items" property becomes FolderJson, and any other object becomes ProjectJson. Writing is
 * left to the serializer's normal handling.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalroVio.Audio.Projects.Cloud.Models.Serializable.Converters
{
    public class BaseItemJsonConverter : JsonConverter
    {
        /// <summary>
        /// Settings whose resolver drops this converter for concrete subclasses.
        /// </summary>
        private static readonly JsonSerializerSettings SpecifiedSubclassConversion = new JsonSerializerSettings
        { ContractResolver = new BaseSpecifiedConcreteClassConverter() };

        #region [Read-Write]
        /// <summary>
        /// False, so serializing uses default writing and WriteJson is not called for it.
        /// </summary>
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) => typeof(BaseItemJson).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jobject = JObject.Load(reader);
            // The key lookup is case-sensitive, and an object without "Items", even an empty one,
            // is read as a project.
            var target = jobject.ContainsKey("Items")
                ? (BaseItemJson)new FolderJson()
                : new ProjectJson();
            // Nested Items lists are typed as BaseItemJson, so each child passes through this
            // converter again.
            serializer.Populate(jobject.CreateReader(), target);
            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
