using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json
{
    /// <summary>
    /// Serializes views for hashing: members marked with <see cref="IgnoreInHashAttribute"/> are skipped.
    /// </summary>
    public class IgnoreInHashContractResolver : DefaultContractResolver
    {
        public static readonly IgnoreInHashContractResolver Instance = new IgnoreInHashContractResolver();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (member.GetCustomAttribute<IgnoreInHashAttribute>(true) != null)
                property.ShouldSerialize = _ => false;
            return property;
        }
    }
}
