using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using DalroVio.Extensions;

namespace DalroVio.WebSDK;

/// <summary>
/// Singleton client for the Google Places text search endpoint, built on BaseClient's post helper.
/// The private constructor sets camel-case JSON with nulls omitted. So TextQuery goes out as
/// textQuery, and a null MaxResultCount is left out of the request body. The API key travels as a
/// default header on the shared client, set through SetApiKey.
/// </summary>
public class GoogleMapsApiClient : BaseClient
{
    public static GoogleMapsApiClient Instance { get; } = new GoogleMapsApiClient();

    private GoogleMapsApiClient()
    {
        JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };
    }

    public async Task<IReadOnlyList<Place>?> SearchText(string text, int? maxResults = default)
    {
        string uri = "https://places.googleapis.com/v1/places:searchText";
        var request = new searchRequest(
            TextQuery: text,
            MaxResultCount: maxResults);

        string contentType = "application/json";
        // The field mask asks only for the four fields that Place maps, so the response carries no
        // other place data.
        var headers = new Dictionary<string, string>
        {
            { "X-Goog-FieldMask", "places.formattedAddress,places.location,places.displayName,places.businessStatus" }
        };

        var result = await TryPost<searchTextResult>(uri, request, mediaType: contentType, header: headers);

        // A null result from TryPost gives null here rather than an empty list.
        return result?.Places;
    }

    public void SetApiKey(string apiKey)
    {
        // Removing first makes repeated calls replace the key; Add on its own would append a
        // second value to the header.
        Client.DefaultRequestHeaders.Remove("X-Goog-Api-Key");
        Client.DefaultRequestHeaders.Add("X-Goog-Api-Key", apiKey);
    }

    private record searchRequest(
        string TextQuery,
        int? MaxResultCount);

    private record searchTextResult(
        IReadOnlyList<Place> Places);

    public record Place(
        string FormattedAddress,
        Location Location,
        DisplayName DisplayName,
        string BusinessStatus);

    public record DisplayName(
        string Text,
        string LanguageCode);

    public record Location(
        double Latitude,
        double Longitude);
}
