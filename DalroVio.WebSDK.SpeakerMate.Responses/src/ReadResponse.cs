using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents the response from the SpeakerMate device's Read service.
/// </summary>
public sealed class ReadResponse : SpeakerMateResponse
{
    /// <summary>
    ///     Gets or sets a list of <see cref="ReadResponseValue"/>.
    /// </summary>
    [JsonPropertyName("values")] [JsonProperty("values")]
    public List<ReadResponseValue> Values { get; set; } = new();
}
