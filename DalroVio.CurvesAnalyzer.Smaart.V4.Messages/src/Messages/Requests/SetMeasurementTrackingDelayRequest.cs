/*
 * Switches delay tracking for the named measurement with {"trackingDelay": TrackingDelay}. The
 * target object carries the measurement name.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Newtonsoft.Json.Linq;

internal class SetMeasurementTrackingDelayRequest
    : BaseMeasurementSetRequest
{
    public bool TrackingDelay { get; }

    public SetMeasurementTrackingDelayRequest(
        string measurementName,
        bool trackingDelay
    ) : base(
        measurementName
    )
    {
        TrackingDelay = trackingDelay;
    }

    public override IEnumerable<JToken> GetProperties()
    {
        yield return new JObject
        {
            ["trackingDelay"] = TrackingDelay
        };
    }
}
