/*
 * Sets the signal generator's gain, sent as the single property {"gain": Gain}.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Newtonsoft.Json.Linq;

internal class SetGeneratorLevelRequest
    : BaseGeneratorSetRequest
{
    public int Gain { get; }

    public SetGeneratorLevelRequest(
        int gain
    )
    {
        Gain = gain;
    }

    public override IEnumerable<JToken> GetProperties()
    {
        yield return new JObject
        {
            ["gain"] = Gain
        };
    }
}
