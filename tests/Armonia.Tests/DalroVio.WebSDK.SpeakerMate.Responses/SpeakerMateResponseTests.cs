using DalroVio.WebSDK.SpeakerMate.Enums;
using DalroVio.WebSDK.SpeakerMate.Responses;
using Newtonsoft.Json;
using Xunit;

namespace Armonia.Tests.SpeakerMate
{
    public class SpeakerMateResponseTests
    {
        [Fact]
        public void ReadAndDiscoveryRepliesParse()
        {
            var read = JsonConvert.DeserializeObject<ReadResponse>("{\"values\":[{\"key\":\"Temperature\",\"value\":21.5},{\"key\":\"Name\",\"error\":{\"code\":\"NotFound\"}}]}");
            Assert.Null(read.Error);
            Assert.Equal((SpeakerMateKeyId.Temperature, 21.5), (read.Values[0].Key, read.Values[0].Value));
            Assert.Equal(SpeakerMateErrorCode.NotFound, read.Values[1].Error.Code);

            var disc = JsonConvert.DeserializeObject<DiscoveryResponse>("{\"result\":[{\"ch\":2,\"info\":[{\"id\":5,\"voltageCarrier\":1.5,\"voltageMeasured\":1.2}]},{\"ch\":3,\"error\":{\"code\":\"Busy\"}}]}");
            Assert.Equal((2u, 5u, 1.2), (disc.Result[0].Channel, disc.Result[0].Info[0].Id, disc.Result[0].Info[0].VoltageMeasured));
            Assert.Empty(disc.Result[1].Info);
            Assert.Equal(SpeakerMateErrorCode.Busy, disc.Result[1].Error.Code);
        }

        [Fact]
        public void ReplyLevelErrorIsSeenOnEveryResponseKind()
        {
            var w = JsonConvert.DeserializeObject<WriteResponse>("{\"error\":{\"code\":\"Timeout\"}}");
            Assert.Equal(SpeakerMateErrorCode.Timeout, w.Error.Code);
            Assert.Empty(w.Values);
            var d = JsonConvert.DeserializeObject<DiagnosticResponse>("{\"result\":[{\"freq\":100,\"magMic\":0.5,\"phaseV\":-90}]}");
            Assert.Equal((100, 0.5, -90.0), (d.Result[0].Frequency, d.Result[0].MagnitudeMic, d.Result[0].PhaseV));
        }
    }
}
