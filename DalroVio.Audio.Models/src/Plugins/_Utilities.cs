namespace DalroVio.Audio.Models.Plugins
{
    /// <summary>
    /// What the plug-ins of this assembly need to name their own resources (pack URIs).
    /// </summary>
    internal static class _Utilities
    {
        /// <summary>
        /// The name of this assembly, the one its pack URIs carry.
        /// </summary>
        internal static string AssemblyName
        {
            get { return typeof(_Utilities).Assembly.GetName().Name; }
        }
    }
}
