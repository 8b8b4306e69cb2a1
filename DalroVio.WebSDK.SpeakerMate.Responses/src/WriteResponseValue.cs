using System.Text.Json.Serialization;
using Newtonsoft.Json;
using DalroVio.WebSDK.SpeakerMate.Enums;
using DalroVio.WebSDK.SpeakerMate.Models;

namespace DalroVio.WebSDK.SpeakerMate.Responses
{
    /// <summary>
    ///     Represents a value in a <see cref="WriteResponse"/> object.
    /// </summary>
    public sealed class WriteResponseValue
    {
        /// <summary>
        ///     Gets or sets the entry <see cref="SpeakerMateError"/>.
        /// </summary>
        [JsonPropertyName("error")] [JsonProperty("error")]
        public SpeakerMateError Error { get; set; }

        /// <summary>
        ///     Gets or sets the key of the entry.
        /// </summary>
        [JsonPropertyName("key")] [JsonProperty("key")]
        public SpeakerMateKeyId Key { get; set; }
    }
}
