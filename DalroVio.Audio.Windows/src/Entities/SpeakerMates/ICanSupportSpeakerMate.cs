using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio.Audio.Entities.SpeakerMates
{
    /// <summary>
    /// An amplifier whose output lines can carry SpeakerMates: it discovers them, and updates their
    /// firmware. The mates it found stand in the <see cref="ISpeakerable.SpeakerMates"/> of its
    /// speakerables. It stands in this folder, beside <see cref="ISpeakerableEntity"/>.
    /// </summary>
    public interface ICanSupportSpeakerMate : ISpeakerableEntity, IRemoteableEntity
    {
        event InitializationSucceededEventHandler InitializationSucceeded;

        /// <summary>
        /// Whether the amplifier, as it is now (model and restrictions), supports SpeakerMates;
        /// its change is notified.
        /// </summary>
        bool SupportsSpeakerMate { get; }

        /// <summary>
        /// Scans the lines of the amplifier for mates, reporting the steps to
        /// <paramref name="onProgress"/>; false when the scan failed or was cancelled, with the
        /// mates found so far.
        /// </summary>
        Task<(bool success, IList<ISpeakerMate> foundSpeakerMates)> DiscoverySpeakerMates(SpeakerMateDiscoveryProgress onProgress, CancellationToken cancellationToken);

        /// <summary>
        /// Sends the firmware to the given mates of this amplifier; false when any of them failed.
        /// </summary>
        Task<bool> UpdateSpeakerMates(IList<ISpeakerMate> speakerMates, byte[] fwBytes, CancellationToken cancellationToken = default);
    }
}
