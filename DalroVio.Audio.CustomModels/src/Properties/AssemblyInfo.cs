// The plug-in finder loads only assemblies marked as plug-in assemblies.
[assembly: DalroVio.Plugins.PluginAssembly]
