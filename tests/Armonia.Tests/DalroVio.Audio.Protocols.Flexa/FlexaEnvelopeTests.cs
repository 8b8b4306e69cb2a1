using System.IO;
using Flexa.Protocol;
using ProtoBuf;
using Xunit;
using KeyValuePair = Flexa.Protocol.KeyValuePair;
using Action = Flexa.Protocol.Action;

namespace Armonia.Tests.Flexa
{
    public class FlexaEnvelopeTests
    {
        [Fact]
        public void ReadRequestEncodesToProtobufBytes()
        {
            var action = new Action { type = Action.Type.Read };
            action.values.Add(new KeyValuePair { id = "Gain" });
            var envelope = new Envelope
            {
                version = "1",
                clientId = "c",
                payload = new Payload { type = Payload.Type.Action, action = action },
                tag = 7
            };

            var stream = new MemoryStream();
            Serializer.Serialize(stream, envelope);

            Assert.Equal(new byte[] {
                0xA2, 0x06, 1, 0x31,                  // 100: version "1"
                0xC2, 0x0C, 1, 0x63,                  // 200: clientId "c"
                0x82, 0x19, 16,                       // 400: payload
                0x08, 100,                            //   type ACTION
                0xA2, 0x06, 11,                       //   action
                0x08, 10,                             //     type READ
                0xA2, 0x01, 6, 0x52, 4, 0x47, 0x61, 0x69, 0x6E, // values { id "Gain" }
                0xA0, 0x1F, 7                         // 500: tag 7
            }, stream.ToArray());
        }

        [Fact]
        public void ReplyDecodesValuesAndUnsetResultReadsFailed()
        {
            byte[] reply = {
                0xA2, 0x06, 1, 0x31, 0xC2, 0x0C, 1, 0x63,
                0x82, 0x19, 28, 0x08, 100, 0xA2, 0x06, 23, 0x08, 20,
                0xA2, 0x01, 9, 0x52, 4, 0x47, 0x61, 0x69, 0x6E, 0xF0, 0x01, 1, // Gain, result SUCCESS
                0xA2, 0x01, 6, 0x52, 4, 0x4D, 0x75, 0x74, 0x65,                // Mute, no result
                0xA0, 0x1F, 9
            };

            var e = Serializer.Deserialize<Envelope>(new MemoryStream(reply));

            Assert.Equal(9u, e.tag);
            Assert.Equal(Action.Type.Write, e.payload.action.type);
            Assert.Equal(Result.Success, e.payload.action.values[0].result);
            Assert.Equal("Mute", e.payload.action.values[1].id);
            Assert.False(e.payload.action.values[1].ShouldSerializeresult());
            Assert.Equal(Result.Failed, e.payload.action.values[1].result);
        }

        [Fact]
        public void TruncatedReplyFailsToDecode()
        {
            byte[] truncated = { 0xA2, 0x06, 1, 0x31, 0x82, 0x19, 24, 0x08, 100 };
            Assert.ThrowsAny<System.Exception>(() => Serializer.Deserialize<Envelope>(new MemoryStream(truncated)));
        }
    }
}
