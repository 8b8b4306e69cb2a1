using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents the response from the SpeakerMate device's Echo service.
/// </summary>
public sealed class EchoResponse : SpeakerMateResponse
{
    /// <summary>
    ///     Gets or sets the message sent and that should be echoed back to the client.
    /// </summary>
    [JsonPropertyName("message")] [JsonProperty("message")]
    public string Message { get; set; }
}
