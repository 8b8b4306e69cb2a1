/*
 * Reply holding the trackingDelay flag, bound through the constructor; a missing key reads as
 * false.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using System.Text.Json.Serialization;

internal class TrackingDelayResponse
{
    [JsonInclude]
    [JsonPropertyName("trackingDelay")]
    public bool TrackingDelay { get; }

    public TrackingDelayResponse(
        bool trackingDelay
    )
    {
        TrackingDelay = trackingDelay;
    }
}
