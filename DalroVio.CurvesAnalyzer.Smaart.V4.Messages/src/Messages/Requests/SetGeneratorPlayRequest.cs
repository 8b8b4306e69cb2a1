/*
 * Starts or stops the signal generator by sending the single property {"active": PlayStatus}.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Newtonsoft.Json.Linq;

internal class SetGeneratorPlayRequest
    : BaseGeneratorSetRequest
{
    public bool PlayStatus { get; }

    public SetGeneratorPlayRequest(
        bool playStatus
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
