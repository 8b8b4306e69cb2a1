/*
 * Reply holding an averagingDepth string, bound through the constructor; a missing key leaves it
 * null.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using System.Text.Json.Serialization;

internal class AveragingDepthResponse
{
    [JsonInclude]
    [JsonPropertyName("averagingDepth")]
    public string AveragingDepth { get; }

    public AveragingDepthResponse(
        string averagingDepth
    )
    {
        AveragingDepth = averagingDepth;
    }
}
