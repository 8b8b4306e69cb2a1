/*
 * Sets the transfer function averaging depth on the "settings" target. The key is one literal
 * dotted string, not a nested object, and the depth string is sent as given.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Newtonsoft.Json.Linq;

internal class SetTransferFunctionAveragingRequest
    : BaseSetRequest
{
    public string AveragingDepth { get; }

    public SetTransferFunctionAveragingRequest(
        string averagingDepth
    )
    {
        AveragingDepth = averagingDepth;
    }

    public override IEnumerable<JToken> GetProperties()
    {
        yield return new JObject
        {
            ["transferFunctionSettings.averagingDepth"] = AveragingDepth
        };
    }

    public override object GetTarget()
    {
        return "settings";
    }
}
