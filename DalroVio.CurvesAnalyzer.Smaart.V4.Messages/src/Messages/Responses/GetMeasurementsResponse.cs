/*
 * Measurement list grouped by type under "SPECTRUM" and "TRANSFER_FUNCTION". A group absent from
 * the reply stays null.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

internal class GetMeasurementsResponse
{
    [JsonPropertyName("SPECTRUM")]
    [JsonInclude]
    public List<BasicMeasurementInfos> SpectrumMeasurements { get; set; }

    [JsonProperty("TRANSFER_FUNCTION")]
    [JsonInclude]
    [JsonPropertyName("TRANSFER_FUNCTION")]
    public List<BasicMeasurementInfos> TransferFunctionMeasurements { get; set; }
}
