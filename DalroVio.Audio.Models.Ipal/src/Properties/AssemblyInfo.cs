using System.Runtime.CompilerServices;

// The tests start the internal firmware update handler as the model does.
[assembly: InternalsVisibleTo("Armonia.Tests")]

// The plug-in finder loads only assemblies marked as plug-in assemblies.
[assembly: DalroVio.Plugins.PluginAssembly]
