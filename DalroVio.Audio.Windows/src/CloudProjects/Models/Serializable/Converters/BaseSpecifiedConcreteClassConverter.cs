/*
 * Contract resolver that attaches no converter to concrete BaseItemJson types such as FolderJson
 * and ProjectJson. The abstract base and all other types keep the default resolution.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace DalroVio.Audio.Windows.CloudProjects.Models.Serializable.Converters
{
    public class BaseSpecifiedConcreteClassConverter : DefaultContractResolver
    {
        protected override JsonConverter ResolveContractConverter(Type objectType)
        {
            if (typeof(BaseItemJson).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                return null;
            return base.ResolveContractConverter(objectType);
        }
    }
}
