/*
 * A Newtonsoft.Json contract resolver that keeps the default property handling but leaves out
 * every member marked with SubCircualReferenceAttribute.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using DalroVio.WebSDK.Attributes;
using System.Reflection;

namespace DalroVio.WebSDK.ContractsResolver;

public class JsonIgnoreSubCircularReferenceContractResolver : DefaultContractResolver
{
    protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
    {
        var property = base.CreateProperty(member, memberSerialization);

        // The check runs each time the property is about to be written. Unmarked members always
        // pass the check.
        property.ShouldSerialize = _ => !Attribute.IsDefined(member, typeof(SubCircualReferenceAttribute));

        return property;
    }
}
