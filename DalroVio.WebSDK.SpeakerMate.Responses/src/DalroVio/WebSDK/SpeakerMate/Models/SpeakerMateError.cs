using System.Text.Json.Serialization;
using Newtonsoft.Json;
using DalroVio.WebSDK.SpeakerMate.Enums;

namespace DalroVio.WebSDK.SpeakerMate.Models;

/// <summary>
///     Represents the error object a SpeakerMate reply carries when a request, or one of its entries, failed.
/// </summary>
public sealed class SpeakerMateError
{
    /// <summary>
    ///     Gets or sets the <see cref="SpeakerMateErrorCode"/> of the failure.
    /// </summary>
    [JsonPropertyName("code")] [JsonProperty("code")]
    public SpeakerMateErrorCode Code { get; set; }

    /// <inheritdoc />
    public override string ToString() => Code.ToString();
}
