using System.Text.Json.Serialization;
using Newtonsoft.Json;
using DalroVio.WebSDK.SpeakerMate.Enums;
using DalroVio.WebSDK.SpeakerMate.Models;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents a value in a <see cref="ReadResponse"/> object.
/// </summary>
public sealed class ReadResponseValue
{
    /// <summary>
    ///     Gets or sets the <see cref="SpeakerMateError"/>.
    /// </summary>
    [JsonPropertyName("error")] [JsonProperty("error")]
    public SpeakerMateError Error { get; set; }

    /// <summary>
    ///     Gets or sets the key of the entry.
    /// </summary>
    [JsonPropertyName("key")] [JsonProperty("key")]
    public SpeakerMateKeyId Key { get; set; }

    /// <summary>
    ///     Gets or sets the value of the entry.
    /// </summary>
    [JsonPropertyName("value")] [JsonProperty("value")]
    public object Value { get; set; }
}
