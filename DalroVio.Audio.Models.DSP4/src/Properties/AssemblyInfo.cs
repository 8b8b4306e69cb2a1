using System.Runtime.CompilerServices;

[assembly: DalroVio.Plugins.PluginAssembly]

// The tests drive the internal firmware update handler.
[assembly: InternalsVisibleTo("Armonia.Tests")]
