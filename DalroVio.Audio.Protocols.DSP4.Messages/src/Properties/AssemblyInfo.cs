using DalroVio.Plugins;

// The plug-in finder loads only assemblies marked as plug-in assemblies; this one carries the DSP4
// protocol plug-in (ProtocolPlugin).
[assembly: PluginAssembly]
