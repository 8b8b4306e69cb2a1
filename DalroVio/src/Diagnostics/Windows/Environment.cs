using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace DalroVio.Diagnostics.Windows
{
    /// <summary>
    /// The machine's processors, installed .NET runtimes and memory, as the programs write them to their
    /// log at start. The processors are read from the Windows registry, so none are listed elsewhere.
    /// </summary>
    public static class Environment
    {
        private const string PROCESSORS_KEY = "HARDWARE\\DESCRIPTION\\System\\CentralProcessor";

        /// <summary>
        /// One entry for each logical processor the system describes; a processor whose description
        /// lacks its vendor, identifier or name is listed as <see cref="ProcessorInfo.NotFound"/>.
        /// </summary>
        public static IEnumerable<ProcessorInfo> GetProcessorsInfo()
        {
            var processors = new List<ProcessorInfo>();
            if (!OperatingSystem.IsWindows())
                return processors;

            using (var root = Registry.LocalMachine.OpenSubKey(PROCESSORS_KEY))
            {
                if (root == null)
                    return processors;

                foreach (var name in root.GetSubKeyNames().OrderBy(n => n.Length).ThenBy(n => n, StringComparer.Ordinal))
                {
                    using (var key = root.OpenSubKey(name))
                    {
                        var vendor = key?.GetValue("VendorIdentifier") as string;
                        var identifier = key?.GetValue("Identifier") as string;
                        var processorName = (key?.GetValue("ProcessorNameString") as string)?.Trim();
                        if (string.IsNullOrEmpty(vendor) || string.IsNullOrEmpty(identifier) || string.IsNullOrEmpty(processorName))
                        {
                            processors.Add(ProcessorInfo.NotFound);
                            continue;
                        }

                        processors.Add(new ProcessorInfo(vendor, identifier, processorName, Convert.ToInt64(key.GetValue("~MHz") ?? 0), Convert.ToInt64(key.GetValue("FeatureSet") ?? 0)));
                    }
                }
            }

            return processors;
        }

        /// <summary>
        /// The versions of the .NET runtime installed beside the one that runs the program (the folders of
        /// its shared framework), lowest first.
        /// </summary>
        public static IEnumerable<string> GetInstalledFrameworkVersions()
        {
            var runtimeFolder = Path.GetDirectoryName(typeof(object).Assembly.Location);
            var frameworkFolder = string.IsNullOrEmpty(runtimeFolder) ? null : Path.GetDirectoryName(runtimeFolder);
            if (frameworkFolder == null || !Directory.Exists(frameworkFolder))
                return new[] { System.Environment.Version.ToString() };

            return Directory.GetDirectories(frameworkFolder)
                            .Select(Path.GetFileName)
                            .OrderBy(v => Version.TryParse(v.Split('-')[0], out var version) ? version : new Version())
                            .ToArray();
        }

        /// <summary>
        /// The memory the program can use on this machine.
        /// </summary>
        public static MemoryInfo GetMemoryInfo()
        {
            return new MemoryInfo((ulong)Math.Max(0L, GC.GetGCMemoryInfo().TotalAvailableMemoryBytes));
        }
    }
}
