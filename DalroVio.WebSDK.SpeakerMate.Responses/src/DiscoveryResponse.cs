using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents the response from the SpeakerMate device's Discovery service.
/// </summary>
public sealed class DiscoveryResponse : SpeakerMateResponse
{
    /// <summary>
    ///     Gets or sets a list of <see cref="DiscoveryResponseItem"/>.
    /// </summary>
    /// <remarks>
    ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
    ///     are specified explicitly.
    /// </remarks>
    [JsonPropertyName("result")] [JsonProperty("result")]
    public List<DiscoveryResponseItem> Result { get; set; } = new();
}
