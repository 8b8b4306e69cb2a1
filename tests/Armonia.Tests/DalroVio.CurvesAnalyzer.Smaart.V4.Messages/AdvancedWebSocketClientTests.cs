using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using DalroVio.CurvesAnalyzer.Smaart.V4;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Armonia.Tests.CurvesAnalyzerSmaartV4
{
    public class AdvancedWebSocketClientTests
    {
        // A websocket peer on 127.0.0.1: answers the upgrade by hand, sends one message in two
        // frames, returns the text it receives and answers the close.
        private static async Task<string> Serve(TcpListener listener)
        {
            using var tcp = await listener.AcceptTcpClientAsync();
            var stream = tcp.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string line, key = null;
            while ((line = await reader.ReadLineAsync()) != "")
                if (line.StartsWith("Sec-WebSocket-Key:")) key = line.Substring(18).Trim();
            var accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: {accept}\r\n\r\n"));
            using var ws = WebSocket.CreateFromStream(stream, new WebSocketCreationOptions { IsServer = true });
            await ws.SendAsync(Encoding.UTF8.GetBytes("{\"name\":\"spe"), WebSocketMessageType.Text, false, default);
            await ws.SendAsync(Encoding.UTF8.GetBytes("ctrum\",\"count\":3}"), WebSocketMessageType.Text, true, default);
            var buffer = new byte[256];
            var received = await ws.ReceiveAsync(buffer, default);
            var close = await ws.ReceiveAsync(new byte[16], default);
            if (close.MessageType == WebSocketMessageType.Close)
                await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", default);
            return Encoding.UTF8.GetString(buffer, 0, received.Count);
        }

        [Fact]
        public async Task JsonClientJoinsFragmentedMessagesAndSendsJsonThroughTheLocalAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = Serve(listener);
            var received = new TaskCompletionSource<JObject>();
            using var client = new AdvancedWebSocketClient.Json(4);
            client.JsonReceived += (_, json) => received.TrySetResult(json);

            var url = $"ws://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            Assert.True(client.Connect(url, IPAddress.Loopback));
            Assert.Equal(url, client.ConnectedEndpoint);

            var json = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal("spectrum", (string)json["name"]);
            Assert.Equal(3, (int)json["count"]);

            Assert.True(client.SendJson(new { action = "get" }));
            Assert.True(await Task.Run(client.Disconnect).WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.Equal("{\"action\":\"get\"}", await server.WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.Null(client.ConnectedEndpoint);
            listener.Stop();
        }

        [Fact]
        public void ConnectToAPortWithNoPeerFailsAndLeavesNoEndpoint()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using var client = new AdvancedWebSocketClient(1024);

            Assert.False(client.Connect($"ws://127.0.0.1:{port}/", IPAddress.Loopback));
            Assert.Null(client.ConnectedEndpoint);
            Assert.Equal(WebSocketState.Closed, client.State);
        }
    }
}
