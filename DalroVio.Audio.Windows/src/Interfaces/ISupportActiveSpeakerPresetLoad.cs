using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using DalroVio.Entities.Windows.ActiveSpeakers;
using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes something capable of loading active speaker preset
    /// </summary>
    public interface ISupportActiveSpeakerPresetLoad
    {
        /// <summary>
        /// Gets the active speaker brand.
        /// </summary>
        /// <value>The active speaker brand.</value>
        string ActiveSpeakerApplication { get; }

        /// <summary>
        /// Gets the active speaker revision.
        /// </summary>
        /// <value>The active speaker revision.</value>
        string ActiveSpeakerRevision { get; }

        /// <summary>
        /// Gets the active speaker model.
        /// </summary>
        /// <value>The active speaker model.</value>
        IActiveSpeakerModel ActiverSpeakerModel { get; }

        /// <summary>
        /// Converts the pam to routing configuration.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>RoutingConfiguration.</returns>
        RoutingConfiguration ConvertPamToRoutingConfiguration(AudioSystemStatusEntity status);

        /// <summary>
        /// Loads the active speaker.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns><c>true</c> if loaded, <c>false</c> otherwise.</returns>
        bool LoadActiveSpeaker(RoutingConfiguration configuration);
    }
}
