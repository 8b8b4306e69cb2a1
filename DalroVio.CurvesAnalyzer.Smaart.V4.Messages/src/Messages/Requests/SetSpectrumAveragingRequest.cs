/*
 * Sets the spectrum averaging depth on the "settings" target. The key is one literal dotted
 * string, not a nested object, and the depth string is passed through as given.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Newtonsoft.Json.Linq;

internal class SetSpectrumAveragingRequest
    : BaseSetRequest
{
    public string AveragingDepth { get; }

    public SetSpectrumAveragingRequest(
        string averagingDepth
    )
    {
        AveragingDepth = averagingDepth;
    }

    public override IEnumerable<JToken> GetProperties()
    {
        yield return new JObject
        {
            ["spectrumSettings.averagingDepth"] = AveragingDepth
        };
    }

    public override object GetTarget()
    {
        return "settings";
    }
}
