/*
 * Asks the analyzer to find the delay of the named measurement. It uses its own action, findDelay,
 * instead of get or set, so it derives from BaseRequest directly. The three flags go out as
 * separate single-key objects and are sent even when false, which is their default.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json.Linq;

internal class FindMeasurementDelayRequest
    : BaseRequest
{
    public bool AutoInsert { get; }
    public bool AutoStart { get; }
    public bool AutoStop { get; }
    public string MeasurementName { get; }

    public FindMeasurementDelayRequest(
        string measurementName,
        bool autoStart = false,
        bool autoInsert = false,
        bool autoStop = false
    )
    {
        MeasurementName = measurementName;
        AutoStart = autoStart;
        AutoInsert = autoInsert;
        AutoStop = autoStop;
    }

    public override string GetAction()
    {
        return "findDelay";
    }

    /// <summary>
    /// Lazy iterator; WebSocketRequest enumerates it once, when that request is constructed.
    /// </summary>
    public override IEnumerable<JToken> GetProperties()
    {
        yield return new JObject
        {
            ["automaticallyStart"] = AutoStart
        };

        yield return new JObject
        {
            ["automaticallyInsert"] = AutoInsert
        };

        yield return new JObject
        {
            ["automaticallyStop"] = AutoStop
        };
    }

    public override object GetTarget()
    {
        return new JObject
        {
            ["measurementName"] = MeasurementName
        };
    }
}
