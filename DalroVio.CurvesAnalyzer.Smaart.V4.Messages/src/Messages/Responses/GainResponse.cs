/*
 * Reply holding the generator gain as an integer, bound through the constructor.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using System.Text.Json.Serialization;

internal class GainResponse
{
    [JsonInclude]
    [JsonPropertyName("gain")]
    public int Gain { get; }

    public GainResponse(
        int gain
    )
    {
        Gain = gain;
    }
}
