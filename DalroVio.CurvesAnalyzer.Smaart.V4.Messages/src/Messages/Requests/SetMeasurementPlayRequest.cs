/*
 * Turns the named measurement on or off with {"active": PlayStatus}. The target object carries the
 * measurement name.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json.Linq;

internal class SetMeasurementPlayRequest
    : BaseMeasurementSetRequest
{
    public bool PlayStatus { get; }

    public SetMeasurementPlayRequest(
        string measurementName,
        bool playStatus
    ) : base(
        measurementName
    )
    {
        PlayStatus = playStatus;
    }

    public override IEnumerable<JToken> GetProperties()
    {
        yield return new JObject
        {
            ["active"] = PlayStatus
        };
    }
}
