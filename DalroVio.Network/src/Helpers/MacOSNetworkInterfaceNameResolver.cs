using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DalroVio.Network.Helpers
{
    // Resolves a macOS network interface BSD name (e.g. "en7") to a display name and
    // a location text, using the output of "networksetup". The name is the network
    // service name when known, otherwise the hardware port; the location is the
    // hardware port followed by the BSD name in parentheses.
    public static class MacOSNetworkInterfaceNameResolver
    {
        private const string NETWORKSETUP_PATH = "/usr/sbin/networksetup";
        private const int NETWORKSETUP_TIMEOUT_MS = 5000;

        private static readonly object m_syncRoot = new object();
        private static bool m_loaded;
        /// <summary>
        /// Replaced as a whole by ensureLoaded rather than edited in place; read only under
        /// m_syncRoot.
        /// </summary>
        private static Dictionary<string, (string Name, string Location)> m_infoByDevice = new Dictionary<string, (string, string)>(StringComparer.Ordinal);

        // Parses the "networksetup -listallhardwareports" output: a series of
        // "Hardware Port: <name>" / "Device: <bsdName>" / "Ethernet Address: ..." blocks
        // separated by blank lines.
        private static void parseHardwarePorts(string output, Dictionary<string, string> result)
        {
            string[] lines = output.Split('\n');
            // A Device line that comes before any Hardware Port line is ignored, because no port
            // name exists yet.
            string currentHardwarePort = null;

            foreach(string rawLine in lines)
            {
                string line = rawLine.Trim();

                if(line.StartsWith("Hardware Port:", StringComparison.Ordinal))
                    currentHardwarePort = line.Substring("Hardware Port:".Length).Trim();
                else if(line.StartsWith("Device:", StringComparison.Ordinal) && currentHardwarePort != null)
                {
                    string device = line.Substring("Device:".Length).Trim();

                    if(!string.IsNullOrEmpty(device))
                        result[device] = currentHardwarePort;
                }
            }
        }

        // Parses the "networksetup -listnetworkserviceorder" output: each entry is a
        // "(<index>) <service-name>" line followed by a
        // "(Hardware Port: <port>, Device: <bsdName>)" line.
        private static void parseServiceOrder(string output, Dictionary<string, (string Name, string Location)> result)
        {
            string[] lines = output.Split('\n');
            // Holds the service name from the last header until its detail line; a detail line
            // with no pending header is skipped.
            string? pendingBlockServiceName = null;

            foreach(string rawLine in lines)
            {
                string line = rawLine.Trim();

                if(string.IsNullOrEmpty(line))
                    continue;

                if(line.StartsWith("(Hardware Port:", StringComparison.Ordinal))
                {
                    // Detail line for an entry: "(Hardware Port: <port>, Device: <name>)"
                    if(pendingBlockServiceName != null)
                    {
                        int devicePos = line.IndexOf(", Device:", StringComparison.Ordinal);
                        int closeParen = line.LastIndexOf(')');

                        // Example: "(Hardware Port: Wi-Fi, Device: en0)" gives port "Wi-Fi" and
                        // device "en0"; a line without ", Device:" or with the ')' before it is
                        // dropped.
                        if(devicePos >= 0 && closeParen > devicePos)
                        {
                            string hardwarePort = line.Substring("(Hardware Port:".Length, devicePos - "(Hardware Port:".Length).Trim();
                            string device = line.Substring(devicePos + ", Device:".Length, closeParen - (devicePos + ", Device:".Length)).Trim();

                            if(!string.IsNullOrEmpty(device))
                                result[device] = (pendingBlockServiceName, hardwarePort);
                        }

                        // Cleared even when parsing fails, so one header never names a later
                        // entry.
                        pendingBlockServiceName = null;
                    }
                }
                else if(line.StartsWith("(", StringComparison.Ordinal))
                {
                    // Entry header: "(<index>) <service-name>"
                    int closeParen = line.IndexOf(')');

                    // A header such as "(1)" with nothing after the parenthesis leaves the pending
                    // name unchanged.
                    if(closeParen >= 0 && closeParen + 1 < line.Length)
                    {
                        string serviceName = line.Substring(closeParen + 1).Trim();
                        pendingBlockServiceName = string.IsNullOrEmpty(serviceName) ? null : serviceName;
                    }
                }
            }
        }

        private static Dictionary<string, (string Name, string Location)> queryNetworksetup()
        {
            var hardwarePorts = new Dictionary<string, string>(StringComparer.Ordinal);
            var services = new Dictionary<string, (string Name, string Location)>(StringComparer.Ordinal);

            runNetworksetup("-listallhardwareports", output => parseHardwarePorts(output, hardwarePorts));
            runNetworksetup("-listnetworkserviceorder", output => parseServiceOrder(output, services));

            // Merge: devices listed as hardware ports take the service name (if any) and
            // the hardware port as location; devices only seen in the service order keep
            // their service entry.
            var merged = new Dictionary<string, (string Name, string Location)>(StringComparer.Ordinal);

            foreach(KeyValuePair<string, string> hardwarePort in hardwarePorts)
            {
                // On a miss, service is the default tuple, so Name is null and Resolve falls back
                // to the hardware port.
                services.TryGetValue(hardwarePort.Key, out (string Name, string Location) service);
                merged[hardwarePort.Key] = (service.Name, hardwarePort.Value);
            }

            foreach(KeyValuePair<string, (string Name, string Location)> service in services)
            {
                if(!merged.ContainsKey(service.Key))
                    merged[service.Key] = service.Value;
            }

            return merged;
        }

        private static void runNetworksetup(string arguments, Action<string> parser)
        {
            try
            {
                var startInfo = new ProcessStartInfo(NETWORKSETUP_PATH, arguments);
                startInfo.RedirectStandardOutput = true;
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;

                using(Process process = Process.Start(startInfo))
                {
                    if(process == null)
                        return;

                    string output = process.StandardOutput.ReadToEnd();
                    // Output is read fully before waiting, so a full stdout pipe cannot block the
                    // child process; the wait result is not checked.
                    process.WaitForExit(NETWORKSETUP_TIMEOUT_MS);
                    parser(output);
                }
            }
            catch
            {
                // networksetup missing or blocked — Resolve falls back to the BSD name.
            }
        }

        /// <summary>
        /// Marks the cache stale; the next Resolve reruns networksetup.
        /// </summary>
        public static void Invalidate()
        {
            lock(m_syncRoot)
                m_loaded = false;
        }

        /// <summary>
        /// Never returns a null Name: unknown devices yield the BSD name and an empty location.
        /// </summary>
        public static (string Name, string Location) Resolve(string bsdName)
        {
            ensureLoaded();

            lock(m_syncRoot)
            {
                if(m_infoByDevice.TryGetValue(bsdName, out (string Name, string Location) info))
                {
                    if(!string.IsNullOrEmpty(info.Name))
                        return (info.Name, !string.IsNullOrEmpty(info.Location) ? info.Location + " (" + bsdName + ")" : "Interface (" + bsdName + ")");
                    if(!string.IsNullOrEmpty(info.Location))
                        return (info.Location, "Interface (" + bsdName + ")");
                    return (bsdName, string.Empty);
                }

                return (bsdName, string.Empty);
            }
        }

        private static void ensureLoaded()
        {
            lock(m_syncRoot)
            {
                // Loading runs under the lock, so concurrent first callers start networksetup only
                // once and Resolve can wait up to both process runs.
                if(m_loaded)
                    return;

                m_infoByDevice = queryNetworksetup();
                m_loaded = true;
            }
        }
    }
}
