using DalroVio.Plugins;

namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// Describes an audio plugin host.
    /// </summary>
    public interface IAudioPluginHost : IPluginHost
    {
        /// <summary>
        /// Gets the audio system.
        /// </summary>
        /// <value>
        /// The audio system.
        /// </value>
        AudioSystem AudioSystem { get; }
    }
}
