/*
 * Contract resolver that gives concrete BaseItemJson subclasses no converter, so the converter on
 * the base class does not apply to them.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DalroVio.Audio.Projects.Cloud.Models.Serializable.Converters
{
    public class BaseSpecifiedConcreteClassConverter : DefaultContractResolver
    {
        protected override JsonConverter ResolveContractConverter(Type objectType)
        {
            if (typeof(BaseItemJson).IsAssignableFrom(objectType)
              && !objectType.IsAbstract)
                return null;
            return base.ResolveContractConverter(objectType);
        }
    }
}
