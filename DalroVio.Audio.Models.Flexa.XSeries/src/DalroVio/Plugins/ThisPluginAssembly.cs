/*
 * Holds the plugin assembly version as a compile-time constant string.
 */
namespace DalroVio.Plugins;

internal static class ThisPluginAssembly
{
	public const string Version = "1.0.3.16";
}
