using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents an item in the DiagnosticResponse object.
/// </summary>
public sealed class DiagnosticResponseItem
{
    /// <summary>
    ///     The frequency of the signal in Hz.
    /// </summary>
    [JsonPropertyName("freq")] [JsonProperty("freq")]
    public int Frequency { get; set; }

    /// <summary>
    ///     Gets or sets the magnitude of the measured signal.
    /// </summary>
    /// <remarks>
    ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
    ///     are specified explicitly.
    /// </remarks>
    [JsonPropertyName("magMic")] [JsonProperty("magMic")]
    public double MagnitudeMic { get; set; }

    /// <summary>
    ///     Gets or sets the magnitude of the voltage signal.
    /// </summary>
    /// <remarks>
    ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
    ///     are specified explicitly.
    /// </remarks>
    [JsonPropertyName("magV")] [JsonProperty("magV")]
    public double MagnitudeV { get; set; }

    /// <summary>
    ///     Gets or sets the phase of the measured signal.
    /// </summary>
    /// <remarks>
    ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
    ///     are specified explicitly.
    /// </remarks>
    [JsonPropertyName("phaseMic")] [JsonProperty("phaseMic")]
    public double PhaseMic { get; set; }

    /// <summary>
    ///     Gets or sets the phase of the voltage signal.
    /// </summary>
    /// <remarks>
    ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
    ///     are specified explicitly.
    /// </remarks>
    [JsonPropertyName("phaseV")] [JsonProperty("phaseV")]
    public double PhaseV { get; set; }
}
