namespace DalroVio.Plugins
{
    /// <summary>
    /// A collection of static constants to store informations on the plugin itself.
    /// </summary>
    internal static class ThisPluginAssembly
    {
        /// <summary>
        /// Compiled into the plugin attribute, so a change shows up only after a rebuild.
        /// </summary>
        public const string Version = "3.0.2.1";
    }
}
