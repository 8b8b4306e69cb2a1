using System.Collections.Generic;
using DalroVio.Audio.Windows.Wrappers;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Provides IWsSpeakerableContainers
    /// </summary>
    public interface IProvideWsSpeakerableContainers
    {
        /// <summary>
        /// Gets the speakerable container components.
        /// </summary>
        /// <value>The speakerable container components.</value>
        IReadOnlyList<SpeakerableContainerComponentWrapper> SpeakerableContainerComponents { get; }

        /// <summary>
        /// Gets the speakerable container components count.
        /// </summary>
        /// <value>The speakerable container components count.</value>
        int SpeakerableContainerComponentsCount { get; }
    }
}
