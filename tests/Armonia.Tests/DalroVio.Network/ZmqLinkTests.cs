using System.Net;
using System.Text;
using DalroVio.Network.Abstraction.Zmq;
using NetMQ;
using NetMQ.Sockets;
using Xunit;

namespace Armonia.Tests.Network
{
    [Collection("Network")]   // the UDP managers broadcast on loopback: one network test at a time
    public class ZmqLinkTests
    {
        [Fact]
        public void Command_GoesOutOnTheRequestSocket_AndTheReplyArrivesOnTheLink()
        {
            using var device = new ResponseSocket();
            int commandPort = device.BindRandomPort("tcp://127.0.0.1");
            using var events = new PublisherSocket();
            int eventPort = events.BindRandomPort("tcp://127.0.0.1");
            var peer = Task.Run(() =>
            {
                string request = device.ReceiveFrameString();
                device.SendFrame("re:" + request);
            });

            var manager = new ZmqLinkManager(IPAddress.Loopback);
            var received = new TaskCompletionSource<string>();
            manager.DataReceived += (s, e) => received.TrySetResult(Encoding.ASCII.GetString(e.Data, e.Offset, e.Count));
            Assert.True(manager.Start());
            ZmqLink link = manager.GetLink(IPAddress.Loopback, commandPort, eventPort, 0);

            Assert.True(manager.Send(link, Encoding.ASCII.GetBytes("ping"), 0, 4, TimeSpan.FromSeconds(2), null));
            Assert.True(received.Task.Wait(5000));
            Assert.Equal("re:ping", received.Task.Result);
            Assert.True(peer.Wait(1000));

            Assert.True(manager.Stop());
            Assert.Equal(0, link.SendCommand(new byte[] { 1 }, TimeSpan.FromSeconds(1)));   // closed: refused at once
            Assert.Empty(manager.GetLinks());
        }
    }
}
