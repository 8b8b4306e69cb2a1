/*
 * Message envelope built from a BaseRequest or from explicit parts. The sequence number comes from
 * MessageSequenceHelper.MessageId unless one is given. Properties are copied into a read-only
 * list; null or empty input leaves Properties null.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class WebSocketRequest
{
    public WebSocketRequest(
        BaseRequest request
    ) : this(
        request.GetAction(),
        request.GetProperties(),
        request.GetTarget()
    )
    {

    }

    public WebSocketRequest(
        string action,
        IEnumerable<JToken> properties = null,
        object target = null,
        int? sequenceNumber = default(int?)
    )
    {
        Action = action;
        Target = target;
        SequenceNumber = sequenceNumber ?? MessageSequenceHelper.MessageId;

        var propertiesCollection = properties != null
            ? properties.ToList().AsReadOnly()
            : null;

        Properties = propertiesCollection?.Count > 0
            ? propertiesCollection
            : null;
    }

    public string Action { get; }
    public IReadOnlyCollection<JToken> Properties { get; }
    /// <summary>
    /// Order 99 makes Json.NET write sequenceNumber after the other properties.
    /// </summary>
    [JsonProperty(PropertyName = "sequenceNumber", Order = 99)]
    public int SequenceNumber { get; }
    public object Target { get; }
}
