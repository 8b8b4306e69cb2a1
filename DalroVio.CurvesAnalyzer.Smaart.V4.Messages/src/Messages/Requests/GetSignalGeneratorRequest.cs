/*
 * Get request for the "signalGenerator" target, sent with no properties.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;

using Newtonsoft.Json.Linq;
using System.Collections.Generic;

internal class GetSignalGeneratorRequest
    : BaseGetRequest
{
    public override IEnumerable<JToken> GetProperties()
    {
        return null;
    }

    public override object GetTarget()
    {
        return "signalGenerator";
    }
}
