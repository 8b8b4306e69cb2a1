/*
 * Reply to a spectrum averaging change, wrapping the new averagingDepth in a nested
 * spectrumSettings object.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.Json.Serialization;

internal class SetSpectrumAveragingResponse
{
    [JsonProperty("spectrumSettings")]
    [JsonInclude]
    [JsonPropertyName("spectrumSettings")]
    public AveragingDepthResponse SpectrumSettings { get; }

    /// <summary>
    /// Both serializers bind the nested object through this constructor parameter.
    /// </summary>
    public SetSpectrumAveragingResponse(
        AveragingDepthResponse spectrumSettings
    )
    {
        SpectrumSettings = spectrumSettings;
    }
}
