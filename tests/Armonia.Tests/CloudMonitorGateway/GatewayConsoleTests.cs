using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Armonia.Tests.CloudMonitorGateway
{
    [Collection("Network")]   // the discovery test takes the devices' UDP port
    public class GatewayConsoleTests
    {
        // Runs the built gateway with its settings file and a private HOME; returns its output.
        private static (string Output, int ExitCode) runGateway(string settingsPath, string home, params string[] commands) =>
            runGateway(settingsPath, home, 0, commands);

        // pauseMs: the time the gateway is given before each command is typed.
        private static (string Output, int ExitCode) runGateway(string settingsPath, string home, int pauseMs, params string[] commands)
        {
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "CloudMonitorGateway.dll"));
            info.ArgumentList.Add(settingsPath);
            info.Environment["HOME"] = home;
            info.Environment["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");

            using var process = Process.Start(info)!;
            var output = process.StandardOutput.ReadToEndAsync();
            foreach (var command in commands)
            {
                Thread.Sleep(pauseMs);
                process.StandardInput.WriteLine(command);
            }
            Assert.True(process.WaitForExit(30000), "the gateway did not quit");
            return (output.Result, process.ExitCode);
        }

        private static string newSettings(out string home, string activeInterfaces = "", string apiRoot = "http://127.0.0.1:9/api/")
        {
            home = Directory.CreateTempSubdirectory("gw").FullName;
            var path = Path.Combine(home, "appsettings.json");
            // The cloud part starts too: its API and the system service point at a closed port of this machine.
            File.WriteAllText(path, "{\"Console\":{\"Enabled\":true},\"LogManager\":{\"File\":{\"Enabled\":false}}," +
                "\"CloudBridge\":{\"ApiRoot\":\"" + apiRoot + "\"},\"SystemManager\":{\"SystemHttpUri\":\"http://127.0.0.1:9\"}," +
                "\"CommunicationManager\":{\"ActiveInterfaces\":[" + activeInterfaces + "]}}");
            return path;
        }

        [Fact]
        public void WrongInput_PrintsAMessage_AndTheConsoleKeepsRunning()
        {
            var settings = newSettings(out var home);

            var (output, exitCode) = runGateway(settings, home,
                "blink 1 2", "fu onlyone", "entities", "entities frobnicate", "log global loud", "entities list", "quit");

            Assert.Equal(3, output.Split("Invalid number of parameters").Length - 1);
            Assert.Contains("Invalid parameter 'frobnicate'", output);
            Assert.Contains("Invalid parameter value loud", output);
            Assert.Contains("No entity discovered", output);
            Assert.Equal(0, exitCode);
        }

        [Fact]
        public void ConfigSave_WritesTheChangedLogLevel_AndResetRestoresDefaults()
        {
            var settings = newSettings(out var home);

            runGateway(settings, home, "log console warnings", "config save", "quit");
            Assert.Equal(0x0F, (int)JObject.Parse(File.ReadAllText(settings))["LogManager"]["Console"]["LogLevel"]);

            runGateway(settings, home, "config reset", "quit");
            var reset = JObject.Parse(File.ReadAllText(settings));
            Assert.Equal(JTokenType.Null, reset["LogManager"]["Console"]["LogLevel"].Type);
            Assert.False((bool)reset["Console"]["Enabled"]);
        }

        // Entities discovery, blink: the active interface "Nota@127.0.0.1" gives the gateway the Nota
        // handler on an HTTP link manager of 127.0.0.1, so `entities discovery` broadcasts the Nota discovery request to
        // the devices' port (8082, fixed by the protocol); a device that has not answered is not found for a blink.
        [Fact]
        public void ActiveInterface_CarriesTheDiscoveryToTheDevices_AndAnUnknownDeviceIsNotBlinked()
        {
            var settings = newSettings(out var home, "\"Nota@127.0.0.1\"");
            using var device = new UdpClient(new IPEndPoint(IPAddress.Any, 8082));   // the broadcast reaches no 127.0.0.1-bound socket
            device.Client.ReceiveTimeout = 20000;

            var (output, _) = runGateway(settings, home, "entities discovery", "blink NOTA:1", "quit");

            IPEndPoint from = null;
            var lines = Encoding.ASCII.GetString(device.Receive(ref from)).TrimEnd('\0').Split('\n');
            Assert.Equal("DISCOVERYREQ", lines[2]);
            Assert.Equal(IPAddress.Loopback, from.Address);
            Assert.Contains("Device 'NOTA:1' not found", output);
        }
    

        // The console with the Mezzo interface: "Mezzo@127.0.0.1" gives the gateway the Mezzo handler on a UDP link
        // manager of 127.0.0.1, so `entities discovery` reaches a Mezzo device on the devices' port (8002) and its answer
        // registers it (`entities list`); its model is known to the cloud API (a peer on 127.0.0.1) and it is deployed,
        // so it gets a collector and `blink` writes the blink area of the device.
        [Fact]
        public void MezzoInterface_DiscoversAMezzoDevice_ListsIt_AndBlinksIt()
        {
            using var api = new HttpListener();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/api/";
            probe.Stop();
            api.Prefixes.Add(root);
            api.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var context = await api.GetContextAsync();
                    context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("[{\"Id\":\"F\",\"Models\":[{\"Id\":\"MZ4\",\"OutChannels\":4,\"ModelOsType\":\"Mezzo\"}]}]"));
                    context.Response.Close();
                }
            });
            var settings = newSettings(out var home, "\"Mezzo@127.0.0.1\"", root);
            Directory.CreateDirectory(Path.Combine(home, ".config", "CloudMonitorGateway"));
            File.WriteAllText(Path.Combine(home, ".config", "CloudMonitorGateway", "deploy.json"), "{\"Devices\":[{\"ModelId\":\"MZ4\",\"Serial\":\"0042\"}]}");
            using var device = new Armonia.Tests.Mezzo.MezzoDevice(new IPEndPoint(IPAddress.Any, 8002));   // the broadcast reaches no 127.0.0.1-bound socket

            var (output, _) = runGateway(settings, home, 2500, "entities discovery", "entities list", "blink MZ4:0042", "quit");

            Assert.Contains("MZ4|0042 model MZ4 serial 0042 on ", output);
            Assert.Contains("Received MacAddress 00:00:00:00:00:00 for entity MZ4|0042", output);   // the collector started: its initialization read ran
            Assert.Contains("Blink of device 'MZ4:0042' done", output);
            var blink = DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap.MezzoMemoryMap.Map.Blink.Blink;
            Assert.Contains(device.Writes, w => w.Address == blink.StartAddress && w.Data.SequenceEqual(blink.GetBytes(true)));
        }
    }
}
