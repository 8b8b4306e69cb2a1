/*
 * Reply holding a measurement delay as a double, filled through the constructor.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using System.Text.Json.Serialization;

internal class DelayResponse
{
    [JsonInclude]
    [JsonPropertyName("delay")]
    public double Delay { get; }

    public DelayResponse(
        double delay
    )
    {
        Delay = delay;
    }
}
