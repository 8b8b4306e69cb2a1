/*
 * Get request for one measurement, named in the target object.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json.Linq;

internal class GetMeasurementInfosRequest
    : BaseGetRequest
{
    public string MeasurementName { get; }

    public GetMeasurementInfosRequest(
        string measurementName
    )
    {
        MeasurementName = measurementName;
    }

    public override IEnumerable<JToken> GetProperties()
    {
        // Null instead of empty; WebSocketRequest leaves Properties null in both cases.
        return null;
    }

    public override object GetTarget()
    {
        return new JObject
        {
            ["measurementName"] = MeasurementName
        };
    }
}
