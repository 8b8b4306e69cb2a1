using System.Net;
using System.Net.Sockets;
using DalroVio.ArmoniaProMan.Security;
using Renci.SshNet;
using Xunit;

namespace Armonia.Tests.ArmoniaProManSecurity
{
    public class SecureConnectionTests
    {
        private sealed class Connection : SecureConnection
        {
            public Connection(ConnectionInfo info) : base(info) { }
        }

        /// <summary>A connection to a 127.0.0.1 port that accepts and at once closes every TCP connection (no SSH server behind).</summary>
        private static SecureConnection ConnectionToDeadPeer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _ = Task.Run(async () =>
            {
                while (true)
                    (await listener.AcceptTcpClientAsync()).Dispose();
            });
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return new Connection(new ConnectionInfo("127.0.0.1", port, "user", new PasswordAuthenticationMethod("user", "pw")) { Timeout = TimeSpan.FromSeconds(5) });
        }

        [Fact]
        public void SendCommand_WithoutAnSshServer_FailsWithTheReason()
        {
            var connection = ConnectionToDeadPeer();

            Assert.False(connection.SendCommand("uname -a", out var result, out var error));
            Assert.Equal(string.Empty, result);
            Assert.NotEqual(string.Empty, error);
            Assert.Equal("127.0.0.1", connection.IpConnected);
        }

        [Fact]
        public void SendFileAsync_WithoutAnSshServer_RaisesOnlyTheErrorEvent()
        {
            var connection = ConnectionToDeadPeer();
            var file = Path.GetTempFileName();
            var error = new TaskCompletionSource<Exception>();
            var completed = false;
            connection.ScpErrorOccurred += (s, e) => error.TrySetResult(e.Exception);
            connection.ScpUploadCompleted += (s, e) => completed = true;

            connection.SendFileAsync(file, "/tmp/firmware.bin");

            Assert.True(error.Task.Wait(TimeSpan.FromSeconds(20)));
            Assert.NotNull(error.Task.Result);
            Assert.False(completed);
            Assert.Null(connection.LastFileUploaded);
            File.Delete(file);
        }
    }
}
