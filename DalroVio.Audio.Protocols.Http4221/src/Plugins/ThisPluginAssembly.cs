/*
 * Holds the assembly version as a const string, which is inlined wherever it is used.
 */
namespace DalroVio.Plugins;

internal static class ThisPluginAssembly
{
    public const string Version = "2.3.3.15";
}
