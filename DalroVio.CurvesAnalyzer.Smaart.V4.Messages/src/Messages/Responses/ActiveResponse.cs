/*
 * Reply holding an "active" flag. JsonRequired makes System.Text.Json reject a reply without it.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using System.Text.Json.Serialization;

internal class ActiveResponse
{
    [JsonInclude]
    [JsonRequired]
    [JsonPropertyName("active")]
    public bool Active { get; }

    public ActiveResponse(
        bool active
    )
    {
        Active = active;
    }
}
