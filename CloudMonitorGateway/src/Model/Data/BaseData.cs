/*
 * Root of the serialized payloads; each subclass supplies the "$type" tag value.
 */
using System.Text.Json.Serialization;

namespace CloudMonitorGateway.Model.Data
{
    public abstract class BaseData
    {
        [Newtonsoft.Json.JsonProperty("$type")]
        public abstract string DataType { get; }
    }
}
