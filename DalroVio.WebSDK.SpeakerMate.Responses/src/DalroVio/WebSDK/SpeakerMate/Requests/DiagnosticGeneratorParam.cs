using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate.Requests;

/// <summary>
///     Represents a generator data in a <see cref="DiagnosticRequest" />.
/// </summary>
public sealed class DiagnosticGeneratorParam
{
    /// <summary>
    ///     Gets or sets the frequency of the signal in Hz.
    /// </summary>
    [JsonPropertyName("freq")]
    [JsonProperty("freq")]
    public int Frequency { get; set; }

    /// <summary>
    ///     Gets or sets the magnitude of the signal in linear gain.
    /// </summary>
    [JsonPropertyName("gain")]
    [JsonProperty("gain")]
    public double Gain { get; set; }
}
