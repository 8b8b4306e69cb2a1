/*
 * Set requests addressed to one measurement: the target is an object {"measurementName": name},
 * and subclasses supply the properties.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Models;
using Newtonsoft.Json.Linq;

internal abstract class BaseMeasurementSetRequest
    : BaseSetRequest
{
    public string MeasurementName { get; }

    protected BaseMeasurementSetRequest(
        string measurementName
    )
    {
        MeasurementName = measurementName;
    }

    public override object GetTarget()
    {
        return new JObject
        {
            ["measurementName"] = MeasurementName
        };
    }
}
