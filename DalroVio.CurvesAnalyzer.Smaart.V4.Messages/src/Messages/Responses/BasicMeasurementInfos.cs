/*
 * Summary of one measurement, mapped for both System.Text.Json and Json.NET. The active flag and
 * measurementName are required for System.Text.Json and set through the constructor. The two
 * stream endpoints carry only Json.NET names and are filled through their setters.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Responses;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

internal class BasicMeasurementInfos
{
    [JsonInclude]
    [System.Text.Json.Serialization.JsonRequired]
    [JsonPropertyName("active")]
    public bool Active { get; }
    
    [JsonProperty("lirStreamEndpoint")]
    public string LirStreamEndpoint { get; set; }
    
    [System.Text.Json.Serialization.JsonRequired]
    [JsonPropertyName("measurementName")]
    [JsonProperty("measurementName")]
    public string MeasurementName { get; }

    [JsonProperty("streamEndpoint")]
    public string StreamEndpoint { get; set; }

    public BasicMeasurementInfos(
        bool active,
        string measurementName
    )
    {
        Active = active;
        MeasurementName = measurementName;
    }
}
