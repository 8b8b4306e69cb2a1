using System.Text.Json.Serialization;
using Newtonsoft.Json;
using DalroVio.WebSDK.SpeakerMate.Models;

namespace DalroVio.WebSDK.SpeakerMate.Responses
{
    /// <summary>
    ///     Represents an item in a <see cref="DiscoveryResponse"/>.
    /// </summary>
    public sealed class DiscoveryResponseItem
    {
        /// <summary>
        ///     Gets or sets the channel on the SpeakerMate device that effectively has a loudspeaker.
        /// </summary>
        /// <remarks>
        ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
        ///     are specified explicitly.
        /// </remarks>
        [JsonPropertyName("ch")] [JsonProperty("ch")]
        public uint Channel { get; set; }

        /// <summary>
        ///     Gets or sets a <see cref="SpeakerMateError"/> object.
        /// </summary>
        [JsonPropertyName("error")] [JsonProperty("error")]
        public SpeakerMateError Error { get; set; }

        /// <summary>
        ///     Gets or sets a list of <see cref="DiscoveryResponseItemInfo"/>.
        /// </summary>
        /// <remarks>
        ///     Since keys do not start with capital letters in the JSON object (in accordance with the JavaScript conventions) they
        ///     are specified explicitly.
        /// </remarks>
        [JsonPropertyName("info")] [JsonProperty("info")]
        public List<DiscoveryResponseItemInfo> Info { get; set; } = new();
    }
}
