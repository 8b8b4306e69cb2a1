/*
 * Builds a User-Agent header for an HttpClient from the entry assembly's product, company and
 * version metadata plus the OS, architecture and runtime description. Each part starts at a
 * placeholder default and is replaced only when its lookup succeeds. Any exception during the
 * lookups is logged rather than rethrown. The header is then still added, using the values
 * gathered before the failure and the defaults for the rest.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using System.Diagnostics;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DalroVio.WebSDK.Extensions;

public static class HttpClientExtensions
{
    public static void AddDefaultUserAgent(this HttpClient current)
    {
        const string DefaultAppName = "UnknownApp";
        const string DefaultProviderName = "Garsalin";
        string DefaultVersion = "0.0.0.0";
        const string DefaultOsInformation = "UnknownOs";
        const string DefaultFrameworkInformation = "UnknownFramework";
        const string DefaultArchitectureInformation = "UnknownArchitecture";

        string appName, providerName, version, osInformation, frameworkInformation, architectureInformation;

        appName = DefaultAppName;
        providerName = DefaultProviderName;
        version = DefaultVersion;
        osInformation = DefaultOsInformation;
        frameworkInformation = DefaultFrameworkInformation;
        architectureInformation = DefaultArchitectureInformation;

        try
        {
            // Falls back to the executing assembly when GetEntryAssembly returns null, such as
            // when the process was not started from a managed entry point.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var executingAssemblyInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

            if (!string.IsNullOrEmpty(executingAssemblyInfo.ProductName))
            {
                appName = executingAssemblyInfo.ProductName;
            }

            if (!string.IsNullOrEmpty(executingAssemblyInfo.CompanyName))
            {
                providerName = executingAssemblyInfo.CompanyName;
            }

            if (assembly.GetName().Version != null)
            {
                version = assembly.GetName().Version!.ToString();
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // On Windows only major and minor are kept. For example, OS version 10.0.19045
                // becomes "Windows NT 10.0".
                osInformation = $"Windows NT {Environment.OSVersion.Version.Major}.{Environment.OSVersion.Version.Minor}";
            }
            else
            {
                osInformation = RuntimeInformation.OSDescription;
            }

            frameworkInformation = RuntimeInformation.FrameworkDescription;
            architectureInformation = RuntimeInformation.OSArchitecture.ToString();
        }
        catch (Exception ex)
        {
            LogManager.WriteError(ex.GetLogMessage());
        }

        current.DefaultRequestHeaders.UserAgent.ParseAdd($"{appName}/{version} ({osInformation} {architectureInformation}; {frameworkInformation}; {providerName})");
    }
}
