using System.Diagnostics;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Armonia.Tests.CloudMonitorGateway
{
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

        private static string newSettings(out string home)
        {
            home = Directory.CreateTempSubdirectory("gw").FullName;
            var path = Path.Combine(home, "appsettings.json");
            File.WriteAllText(path, "{\"Console\":{\"Enabled\":true},\"LogManager\":{\"File\":{\"Enabled\":false}}}");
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
    }
}
