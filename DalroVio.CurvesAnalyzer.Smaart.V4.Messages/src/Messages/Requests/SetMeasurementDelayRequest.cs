/*
 * Sets the delay of the named measurement, sent as {"delay": Delay} with the value passed through
 * unchanged.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Newtonsoft.Json.Linq;

internal class SetMeasurementDelayRequest
    : BaseMeasurementSetRequest
{
    public double Delay { get; }

    public SetMeasurementDelayRequest(
        string measurementName,
        double delay
    ) : base(
        measurementName
    )
    {
        Delay = delay;
    }

    public override IEnumerable<JToken> GetProperties()
    {
        yield return new JObject
        {
            ["delay"] = Delay
        };
    }
}
