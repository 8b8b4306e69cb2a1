using DalroVio.Diagnostics.Logging;

namespace DalroVio.Plugins
{
    /// <summary>
    /// Describes the application that loads the plugins; every plugin receives it in its
    /// constructor.
    /// </summary>
    public interface IPluginHost
    {
        /// <summary>
        /// Gets the log writers of the host, which plugins write their messages to.
        /// </summary>
        ILogWriterManager LogManager { get; }

        /// <summary>
        /// Gets the folder the plugins are deployed in; plugins look for their deployed data there.
        /// </summary>
        string PluginsDirectory { get; }
    }
}
