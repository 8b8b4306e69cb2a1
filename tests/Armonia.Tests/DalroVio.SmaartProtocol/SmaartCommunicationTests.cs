using System.Net;
using System.Net.Sockets;
using DalroVio.SmaartProtocol;
using DalroVio.SmaartProtocol.Enums;
using DalroVio.SmaartProtocol.Messages;
using DalroVio.SmaartProtocol.Operations;
using Xunit;

namespace Armonia.Tests.SmaartProtocol
{
    public class SmaartCommunicationTests
    {
        // A one-shot Smaart peer on 127.0.0.1: reads one request and answers with reply(request),
        // sending the body pauseMs after the 8-byte header when pauseMs is given.
        static (SmaartCommunicationManager, Task) Connect(Func<byte[], byte[]> reply, int pauseMs = 0)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var peer = Task.Factory.StartNew(() =>
            {
                using var client = listener.AcceptTcpClient();
                var buffer = new byte[4096];
                int n = client.GetStream().Read(buffer, 0, buffer.Length);
                var answer = reply(buffer.Take(n).ToArray());
                int first = pauseMs > 0 ? 8 : answer.Length;
                client.GetStream().Write(answer, 0, first);
                Thread.Sleep(pauseMs);
                client.GetStream().Write(answer, first, answer.Length - first);
                Thread.Sleep(300);
                listener.Stop();
            }, TaskCreationOptions.LongRunning);
            var manager = new SmaartCommunicationManager();
            Assert.True(manager.Connect((IPEndPoint)listener.LocalEndpoint));
            return (manager, peer);
        }

        [Fact]
        public void EchoRoundTripsItsParameters()
        {
            var (manager, peer) = Connect(request => request);
            var echo = Assert.IsType<EchoOperation>(manager.Echo());
            Assert.True(echo.IsValid);
            Assert.Equal((int)SAPI_AVGFORM.SapiAvgFormPolar, echo.ParmetersDictionary[SAPIConstants.SAPI_PARAM_AVGFORM]);
            manager.Dispose();
            peer.Wait();
        }

        [Fact]
        public void AReplyWhoseBodyFollowsTheHeaderAfterAPauseIsRead()
        {
            var (manager, peer) = Connect(request => request, pauseMs: 100);
            var echo = Assert.IsType<EchoOperation>(manager.Echo());
            Assert.True(echo.IsValid);
            manager.Dispose();
            peer.Wait();
        }

        [Theory]
        [InlineData("otherCommand")]
        [InlineData("badValue")]
        [InlineData("badSignature")]
        public void WrongRepliesAreRejected(string fault)
        {
            var (manager, peer) = Connect(request =>
            {
                if (fault == "badSignature") { request[0] ^= 0xFF; return request; }
                var message = new SAPI_MESSAGE(fault == "otherCommand" ? SAPI_CMDS.SapiCmdGroupGetNames : SAPI_CMDS.SapiCmdEcho,
                    new Dictionary<string, object> { { SAPIConstants.SAPI_PARAM_DELAY, "fast" } });
                return message.GetBytes();
            });
            var operation = manager.Echo();
            if (fault == "badSignature") Assert.Null(operation);
            else Assert.False(operation.IsValid);
            manager.Dispose();
            peer.Wait();
        }
    }
}
