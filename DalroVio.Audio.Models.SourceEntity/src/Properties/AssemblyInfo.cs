using System.Runtime.CompilerServices;

// The tests reach the source channels' status manager as the program does.
[assembly: InternalsVisibleTo("Armonia.Tests")]

// The plug-in finder loads only assemblies marked as plug-in assemblies.
[assembly: DalroVio.Plugins.PluginAssembly]
