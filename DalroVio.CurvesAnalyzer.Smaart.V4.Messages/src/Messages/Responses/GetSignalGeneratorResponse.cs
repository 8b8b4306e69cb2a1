/*
 * Signal generator state: type, active flag and gain, all bound through the constructor by their
 * JSON names.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using System.Text.Json.Serialization;

internal class GetSignalGeneratorResponse
{
    [JsonInclude]
    [JsonPropertyName("active")]
    public bool Active { get; }

    [JsonInclude]
    [JsonPropertyName("gain")]
    public int Gain { get; }

    [JsonInclude]
    [JsonPropertyName("type")]
    public string Type { get; }

    public GetSignalGeneratorResponse(
        string type,
        bool active,
        int gain
    )
    {
        Type = type;
        Active = active;
        Gain = gain;
    }
}
