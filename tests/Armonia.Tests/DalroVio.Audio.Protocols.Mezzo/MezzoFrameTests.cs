using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Protocols.Mezzo.Requests;
using DalroVio.Audio.Protocols.Mezzo.Responses;
using Xunit;

namespace Armonia.Tests.Mezzo
{
    public class MezzoFrameTests
    {
        [Fact]
        public void ReadRequestIsFramedAndItsReplyMatchesByTag()
        {
            var request = new ReadCrcRequest(0x11223344, new RCPAdvReadParametersCollection(0x10, 4));
            var bytes = request.Encode();

            // STX, tag (LE), 'R', address (LE), size (LE), CRC16 of the payload (LE), ETX
            Assert.Equal(new byte[] { 2, 0x44, 0x33, 0x22, 0x11, 0x52, 0x10, 0, 0, 0, 4, 0, 0, 0, 0xA1, 0x77, 3 }, bytes);

            byte[] reply = { 2, 0, 0, 0, 0, 0, 0x44, 0x33, 0x22, 0x11, 0x52, 0x10, 0, 0, 0, 4, 0, 0, 0, 1, 1, 1, 1, 0, 0, 3 };
            var response = new BaseIncomingMessage(reply, 0, reply.Length);
            Assert.True(response.IsValid);
            Assert.Equal(request.ReferenceId, response.ReferenceId);
        }

        [Fact]
        public void ShortReplyIsInvalid()
        {
            byte[] reply = { 2, 0, 0, 0, 0, 0, 0x44, 0x33, 0x22, 0x11, 3 };
            Assert.False(new BaseIncomingMessage(reply, 0, reply.Length).IsValid);
        }
    }
}
