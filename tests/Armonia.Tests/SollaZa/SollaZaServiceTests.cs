using System.Diagnostics;
using DalroVio.Services;
using DalroVio.Services.Enums;
using DalroVio.Services.Interfaces;
using DalroVio.Services.Messages;
using DalroVio.Wrapper.Audinate.Models;
using GarroTo.Communication.Command.Dante;
using GarroTo.Communication.Command.Server;
using GarroTo.Communication.Event.Server;
using GarroTo.Communication.Response.Dante;
using Xunit;
using Xunit.Abstractions;

namespace Armonia.Tests.SollaZa
{
    /// <summary>
    /// Runs the built SollaZa program as its own process, with a script standing in for the server
    /// it supervises, and talks to it the way the desktop client does: REQ/SUB on ServiceHelper's
    /// 127.0.0.1 endpoints.
    /// </summary>
    public sealed class SollaZaServiceTests : IDisposable
    {
        sealed class Client : BaseServiceClientManager
        {
            public volatile object Status;
            public Client() : base(ServiceHelper.GetRequestEndpoint(), ServiceHelper.GetSubscriberEndpoint(), 20, 20, 500, 30000)
            {
                RegisterMessageHandler<ServerStatus>("SS", m => Status = m.Param);
                RegisterMessage<DanteDeviceInfoResponse>("DI");
                RegisterMessage<DantePatchingResponse>("DP");
                Start();
            }
            public IServiceMessage Ask(IServiceMessage m, ITestOutputHelper output)
            {
                var item = Enqueue(m);
                item.Waiter.WaitOne(40000);
                output.WriteLine($"{m} -> {item.Response}");
                return item.Response;
            }
            public void Close() => Stop();
        }

        readonly string m_dir = Directory.CreateTempSubdirectory("sollaza").FullName;
        readonly Process m_service;
        readonly Client m_client = new();
        readonly ITestOutputHelper m_output;

        public SollaZaServiceTests(ITestOutputHelper output)
        {
            m_output = output;
            string server = Path.Combine(m_dir, "GarsalinArmoniaPlusServer.exe");
            File.WriteAllText(server, "#!/bin/sh\necho $$ > pid\nexec sleep 120\n");
            File.SetUnixFileMode(server, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            m_service = Process.Start(new ProcessStartInfo("dotnet", $"\"{ProgramPath()}\"") { WorkingDirectory = m_dir, UseShellExecute = false });
        }

        // The program's own build output, as `dotnet run --project SollaZa` runs it (the test
        // output holds a copy whose dependencies the test project's framework reference trims).
        static string ProgramPath()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string bin = Path.Combine(dir.FullName, "SollaZa", "bin");
                if (Directory.Exists(bin))
                    return Directory.GetFiles(bin, "SollaZa.dll", SearchOption.AllDirectories).OrderBy(File.GetLastWriteTimeUtc).Last();
            }
            return Path.Combine(AppContext.BaseDirectory, "SollaZa.dll");
        }

        public void Dispose()
        {
            m_client.Close();
            m_service.Kill(true);
            m_service.WaitForExit();
            Directory.Delete(m_dir, true);
        }

        void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (!condition() && DateTime.UtcNow < deadline) Thread.Sleep(50);
            Assert.True(condition());
        }

        string ServerPid() { try { return File.ReadAllText(Path.Combine(m_dir, "pid")).Trim(); } catch (IOException) { return null; } }

        [Fact]
        public void EnableServerStopsAndRunsTheSupervisedServerWhichIsRestartedWhenItExits()
        {
            WaitFor(() => m_client.Status is EnableStatus.Enabled && ServerPid() != null);
            Assert.IsType<EmptyServiceMessage>(m_client.Ask(new EnableServer { Param = EnableStatus.Disabled }, m_output));
            WaitFor(() => m_client.Status is EnableStatus.Disabled);

            // A status outside the enum is a malformed request: answered empty, nothing changes.
            Assert.IsType<EmptyServiceMessage>(m_client.Ask(new EnableServer { Param = (EnableStatus)7 }, m_output));
            Thread.Sleep(1500);
            Assert.Equal(EnableStatus.Disabled, m_client.Status);

            File.Delete(Path.Combine(m_dir, "pid"));
            Assert.IsType<EmptyServiceMessage>(m_client.Ask(new EnableServer { Param = EnableStatus.Enabled }, m_output));
            WaitFor(() => m_client.Status is EnableStatus.Enabled && ServerPid() != null);

            string first = ServerPid();
            Process.GetProcessById(int.Parse(first)).Kill();
            WaitFor(() => ServerPid() is string pid && pid != first);
            Assert.Equal(EnableStatus.Enabled, m_client.Status);
        }

        [Fact]
        public void AServerThatWritesMuchOutput_IsNotBlockedOnAFullPipe()
        {
            WaitFor(() => m_client.Status is EnableStatus.Enabled && ServerPid() != null);
            Assert.IsType<EmptyServiceMessage>(m_client.Ask(new EnableServer { Param = EnableStatus.Disabled }, m_output));
            WaitFor(() => m_client.Status is EnableStatus.Disabled);

            // The server writes about 600 KB to each of its outputs before it records its pid.
            File.WriteAllText(Path.Combine(m_dir, "GarsalinArmoniaPlusServer.exe"), "#!/bin/sh\nseq 100000\nseq 100000 >&2\necho $$ > pid\nexec sleep 120\n");
            File.Delete(Path.Combine(m_dir, "pid"));
            Assert.IsType<EmptyServiceMessage>(m_client.Ask(new EnableServer { Param = EnableStatus.Enabled }, m_output));
            WaitFor(() => ServerPid() != null);
        }

        [Fact]
        public void DanteRequestsAreAnsweredWithoutTheNativeBridge()
        {
            Assert.IsType<EmptyServiceMessage>(m_client.Ask(new StartDanteDiscovery { Param = new StartDanteDiscovery.Params(new[] { "lo" }, 1) }, m_output));
            var info = Assert.IsType<DanteDeviceInfoResponse>(m_client.Ask(new GetDanteDeviceInfo { Param = "Desk" }, m_output));
            Assert.Null(info.Param);
            // The bridge refuses the patch; the service answers anyway, with the empty message.
            var patch = new PatchDanteDevice { Param = new PatchDanteDevice.PatchingInfos("Desk", new[] { new DanteSubscription(1, "01@Stage") }, 1) };
            Assert.IsType<EmptyServiceMessage>(m_client.Ask(patch, m_output));
            Assert.IsType<EmptyServiceMessage>(m_client.Ask(new StopDanteDiscovery(), m_output));
        }
    }
}
