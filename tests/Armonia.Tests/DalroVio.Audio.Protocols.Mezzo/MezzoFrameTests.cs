using System;
using System.Reflection;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Protocols.Mezzo;
using DalroVio.Audio.Protocols.Mezzo.Requests;
using DalroVio.Audio.Protocols.Mezzo.Responses;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Interfaces;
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

        // A value write goes out as a plain request, not as a meter (CRC read) request that the connection leaves out of its trace.
        [Fact]
        public void ValueWriteIsNoMeterMessage()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "MZ4|0042", "MZ4", "0042" }, null);
            var message = Assert.Single(new MezzoProtocolHanlder().Convert(new ConversionContext(entity), new SetIntValue(1, "flexa.general.lineoutmode")));
            Assert.False(message is IMeterMessage);
        }

        [Fact]
        public void ShortReplyIsInvalid()
        {
            byte[] reply = { 2, 0, 0, 0, 0, 0, 0x44, 0x33, 0x22, 0x11, 3 };
            Assert.False(new BaseIncomingMessage(reply, 0, reply.Length).IsValid);
        }
    }
}
