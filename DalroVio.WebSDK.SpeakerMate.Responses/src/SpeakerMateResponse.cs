using System.Text.Json.Serialization;
using Newtonsoft.Json;
using DalroVio.WebSDK.SpeakerMate.Models;

namespace DalroVio.WebSDK.SpeakerMate.Responses;

/// <summary>
///     Represents generic responses by the SpeakerMate device.
/// </summary>
public class SpeakerMateResponse
{
    /// <summary>
    ///     Gets or sets the <see cref="SpeakerMateError"/> object.
    /// </summary>
    [JsonPropertyName("error")] [JsonProperty("error")]
    public SpeakerMateError Error { get; set; }
}
