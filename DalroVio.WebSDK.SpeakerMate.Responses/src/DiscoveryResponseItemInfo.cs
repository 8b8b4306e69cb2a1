using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents an info item in a <see cref="DiscoveryResponseItem"/>.
/// </summary>
public sealed class DiscoveryResponseItemInfo
{
    /// <summary>
    ///     Gets or sets the carried voltage
    /// </summary>
    /// <remarks>
    ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
    ///     are specified explicitly.
    /// </remarks>
    [JsonPropertyName("voltageCarrier")] [JsonProperty("voltageCarrier")]
    public double VoltageCarrier { get; set; }

    /// <summary>
    ///     Gets or sets the measured voltage.
    /// </summary>
    /// <remarks>
    ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
    ///     are specified explicitly.
    /// </remarks>
    [JsonPropertyName("voltageMeasured")] [JsonProperty("voltageMeasured")]
    public double VoltageMeasured { get; set; }

    /// <summary>
    ///     Gets or sets the <see cref="Models.SpeakerMateError"/> of this module, when it could not be read.
    /// </summary>
    [JsonPropertyName("error")] [JsonProperty("error")]
    public Models.SpeakerMateError Error { get; set; }

    /// <summary>
    ///     Gets or sets the id of the measured loudspeaker.
    /// </summary>
    [JsonPropertyName("id")] [JsonProperty("id")]
    public uint Id { get; set; }
}
