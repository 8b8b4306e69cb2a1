/*
 * Reply to a transfer function averaging change, wrapping the new averagingDepth in a nested
 * transferFunctionSettings object.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.Json.Serialization;

internal class SetTransferFunctionAveragingResponse
{
    [JsonProperty("transferFunctionSettings")]
    [JsonInclude]
    [JsonPropertyName("transferFunctionSettings")]
    public AveragingDepthResponse TransferFunctionSettings { get; }

    /// <summary>
    /// Both serializers bind the nested object through this constructor parameter.
    /// </summary>
    public SetTransferFunctionAveragingResponse(
        AveragingDepthResponse transferFunctionSettings
    )
    {
        TransferFunctionSettings = transferFunctionSettings;
    }
}
