using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents the response from the SpeakerMate device's Write service.
/// </summary>
public sealed class WriteResponse : SpeakerMateResponse
{
    /// <summary>
    ///     Gets or sets the <see cref="WriteResponseValue"/> object.
    /// </summary>
    [JsonPropertyName("values")] [JsonProperty("values")]
    public List<WriteResponseValue> Values { get; set; } = new();
}
