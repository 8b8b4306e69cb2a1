using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents the response from the SpeakerMate device's Diagnostic service.
/// </summary>
public sealed class DiagnosticResponse : SpeakerMateResponse
{
    /// <summary>
    ///     The results of the measurement.
    /// </summary>
    [JsonPropertyName("result")] [JsonProperty("result")]
    public List<DiagnosticResponseItem> Result { get; set; } = new();
}
