namespace DalroVio.Plugins
{
    /// <summary>  A this plugin assembly.</summary>
    internal static class ThisPluginAssembly
    {
        /// <summary>  The version.</summary>
        public const string Version = "1.0.1.16";
    }
}
