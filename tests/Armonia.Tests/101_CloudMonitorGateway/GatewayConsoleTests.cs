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
        private static (string Output, int ExitCode) runGateway(string settingsPath, string home, params string[] commands)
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
                process.StandardInput.WriteLine(command);
            Assert.True(process.WaitForExit(30000), "the gateway did not quit");
            return (output.Result, process.ExitCode);
        }

        private static string newSettings(out string home, string activeInterfaces = "")
        {
            home = Directory.CreateTempSubdirectory("gw").FullName;
            var path = Path.Combine(home, "appsettings.json");
            // The cloud part starts too: its API and the system service point at a closed port of this machine.
            File.WriteAllText(path, "{\"Console\":{\"Enabled\":true},\"LogManager\":{\"File\":{\"Enabled\":false}}," +
                "\"CloudBridge\":{\"ApiRoot\":\"http://127.0.0.1:9/api/\"},\"SystemManager\":{\"SystemHttpUri\":\"http://127.0.0.1:9\"}," +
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

        // Job 101-console (entities discovery, blink): the active interface "Nota@127.0.0.1" gives the gateway the Nota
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
    }
}
