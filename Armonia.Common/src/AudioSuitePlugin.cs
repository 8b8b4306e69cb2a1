using DalroVio.Windows.Plugins;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;

namespace Armonia.Common
{
    /// <summary>
    /// Provides a base to create a plugin
    /// </summary>
    public abstract class AudioSuitePlugin : WPFPlugin
    {
        /// <summary>
        /// Provides the host as an <see cref="IAudioPluginHost"/>
        /// </summary>
        protected IAudioPluginHost Host => (IAudioPluginHost)base.Host;            

        /// <summary>
        /// Provides the audio system of the host application
        /// </summary>
        protected AudioSystem AudioSystem => Host?.AudioSystem;


        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        protected AudioSuitePlugin(IAudioPluginHost host) : base(host)
        {            
            // The check runs only after the base constructor has already received the host.
            // Because host can never be null afterwards, the null-conditional in AudioSystem only
            // guards against the base Host returning null.
            if (host == null)
            {
                throw new System.ArgumentNullException(nameof(host));
            }
        }
    }
}
