using DalroVio.CurvesAnalyzer.Smaart.V4.Messages.Requests;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Xunit;

namespace Armonia.Tests.CurvesAnalyzerSmaartV4
{
    public class WebSocketRequestTests
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
        };

        [Fact]
        public void RequestIsSentAsCamelCaseJsonWithTheSequenceNumberLast()
        {
            var json = JsonConvert.SerializeObject(new WebSocketRequest("set", new[] { new JObject { ["gain"] = -10 } }, "generator"), Settings);

            var sent = JObject.Parse(json);
            Assert.Equal(new[] { "action", "properties", "target", "sequenceNumber" }, sent.Properties().Select(p => p.Name));
            Assert.Equal(-10, (int)sent["properties"][0]["gain"]);
        }

        [Fact]
        public void EmptyPropertiesAreLeftOutAndEachRequestTakesTheNextSequenceNumber()
        {
            var first = new WebSocketRequest("get", Array.Empty<JToken>());
            var second = new WebSocketRequest("get");
            var given = new WebSocketRequest("get", null, null, 7);

            Assert.Null(first.Properties);
            Assert.DoesNotContain("properties", JsonConvert.SerializeObject(first, Settings));
            Assert.True(second.SequenceNumber > first.SequenceNumber);
            Assert.Equal(7, given.SequenceNumber);
        }
    }
}
