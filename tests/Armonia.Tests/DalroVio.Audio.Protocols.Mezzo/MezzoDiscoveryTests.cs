using System.Net;
using System.Net.Sockets;
using System.Text;
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;
using DalroVio.Audio.Protocols.Mezzo;
using DalroVio.Audio.Protocols.Mezzo.Requests;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Plugins;
using Xunit;
using RcpUtilities = DalroVio.Audio.Network.Protocols.RCP.Utilities;

namespace Armonia.Tests.Mezzo
{
    // A Mezzo device on a UDP socket of this machine: it answers each area read with its identity strings, framed as the
    // handler's Slice expects (STX, "MZO" v1 header, the request's tag, the areas, CRC16, ETX).
    internal sealed class MezzoDevice : IDisposable
    {
        internal static readonly Guid Project = Guid.Parse("0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0");
        internal readonly UdpClient Socket;
        internal readonly System.Collections.Concurrent.ConcurrentQueue<(uint Address, byte[] Data)> Writes = new();
        private readonly Task m_loop;

        internal MezzoDevice(IPEndPoint endPoint)
        {
            Socket = new UdpClient(endPoint);
            m_loop = Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        var result = Socket.ReceiveAsync().GetAwaiter().GetResult();
                        var reply = Answer(result.Buffer);
                        Socket.Send(reply, reply.Length, result.RemoteEndPoint);
                    }
                }
                catch (Exception e) when (e is ObjectDisposedException or SocketException) { }
            });
        }

        private static string valueAt(uint address)
        {
            var info = MezzoMemoryMap.Map.Info.ReadOnlyAreaDataStruct;
            return address == info.Model.StartAddress ? "MZ4" : address == info.SerialNumber.StartAddress ? "0042"
                : address == info.FWInfo.StartAddress ? "1.2.3" : address == MezzoMemoryMap.Map.ProjectInfoArea.ProjectInfo.StartAddress ? Project.ToString() : "";
        }

        internal byte[] Answer(byte[] request)
        {
            var payload = RcpUtilities.GetUnescapedBuffer(request, 1, request.Length - 2);
            var reply = new List<byte> { (byte)'M', (byte)'Z', (byte)'O', 1, 0 };
            reply.AddRange(payload.Take(4));   // the request's tag
            for (int i = 4; i + 9 <= payload.Length - 2; )
            {
                uint address = BitConverter.ToUInt32(payload, i + 1), size = BitConverter.ToUInt32(payload, i + 5);
                reply.AddRange(payload.Skip(i).Take(9));   // a write is answered by its header alone
                if (payload[i] == (byte)'W')
                    Writes.Enqueue((address, payload.Skip(i + 9).Take((int)size).ToArray()));
                else
                    reply.AddRange(Encoding.ASCII.GetBytes(valueAt(address)).Concat(new byte[size]).Take((int)size));
                i += payload[i] == (byte)'W' ? 9 + (int)size : 9;
            }
            var body = reply.ToArray();
            return new byte[] { 2 }.Concat(RcpUtilities.GetEscapedBuffer(body, 0, body.Length))
                .Concat(RcpUtilities.GetEscapedBuffer(BitConverter.GetBytes(CRC16.Compute(0, body)), 0, 2)).Append((byte)3).ToArray();
        }

        public void Dispose()
        {
            Socket.Dispose();
            m_loop.Wait(1000);
        }
    }

    [Collection("Network")]
    public class MezzoDiscoveryTests
    {
        // Discovery: the communication manager sends the handler's discovery read on the UDP link manager
        // the handler supports; the device's reply is sliced, translated to the discovery response and registers the
        // device as a remote entity with the identity it read (model, serial, firmware, project).
        [Fact]
        public void DiscoveryReply_RegistersTheDeviceWithItsIdentity()
        {
            using var device = new MezzoDevice(new IPEndPoint(IPAddress.Loopback, 0));
            var links = new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), ((IPEndPoint)device.Socket.Client.LocalEndPoint).Port);
            var manager = new CommunicationManager("TEST", 11, 4096);
            manager.ProtocolManager.Add(new MezzoProtocolHanlder());
            manager.AddLinkManager(links);
            manager.KnownAddresses.Add(IPAddress.Loopback);
            manager.Start();
            try
            {
                manager.Discovery();
                RemoteEntity entity = null;
                for (int i = 0; i < 50 && entity == null; i++, Thread.Sleep(100))
                    entity = manager.RemoteEntities.SingleOrDefault();

                Assert.NotNull(entity);
                Assert.Equal(("MZ4|0042", "MZ4", "0042", "1.2.3"), (entity.UniqueId, entity.ModelId, entity.SerialNumber, entity.FirmwareVersionString));
                Assert.Equal(MezzoDevice.Project, entity.UniversoProjectId);
                Assert.True(entity.IsConnected);
            }
            finally
            {
                manager.Stop();
            }
        }
    }

    public class MezzoSliceTests
    {
        // The discovery rests on Slice: only a frame with the Mezzo header whose CRC checks is handed on.
        [Theory]
        [InlineData(0, 0, 1)]        // the device's answer as sent
        [InlineData(1, 'X', 0)]      // another protocol's header
        [InlineData(19, 'N', 0)]     // a changed byte of the model string: the CRC no longer checks
        public void Slice_HandsOnOnlyMezzoFramesWhoseCrcChecks(int index, char value, int frames)
        {
            using var device = new MezzoDevice(new IPEndPoint(IPAddress.Loopback, 0));
            var frame = device.Answer(new DiscoveryInfoRequest(0x11111111).Encode());
            if (index > 0)
                frame[index] = (byte)value;

            Assert.Equal(frames, new MezzoProtocolHanlder().Slice(null, frame, 0, frame.Length).Length);
        }
    }

    [Collection("Caliburn IoC")]
    public class MezzoPluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // Plug-in: the program's plug-in finder picks the Mezzo plug-in out of its assembly's folder and
        // activating it hands the Mezzo handler to the protocol manager.
        [Fact]
        public void PluginFinder_FindsTheMezzoPlugin_AndActivationRegistersItsHandler()
        {
            var assembly = typeof(MezzoProtocolHandlerPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<ProtocolHandlerPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);

            var token = Assert.Single(tokens, t => t.Name == "Mezzo protocol");
            var host = new Host();
            token.Activate(host, out _);
            try
            {
                Assert.IsType<MezzoProtocolHanlder>(Assert.Single(host.ProtocolManager.Handlers.Values));
            }
            finally
            {
                token.Deactivate();
            }
        }
    }
}
