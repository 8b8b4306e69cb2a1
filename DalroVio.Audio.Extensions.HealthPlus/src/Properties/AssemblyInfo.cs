using System.Runtime.CompilerServices;

// The tests call the internal event-history exporter as the program does.
[assembly: InternalsVisibleTo("Armonia.Tests")]

// The plug-in finder loads only assemblies marked as plug-in assemblies.
[assembly: DalroVio.Plugins.PluginAssembly]
