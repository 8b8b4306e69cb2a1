using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using System.ComponentModel;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Windows.Speakers
{
	/// <summary>
	/// Represents an thing that can become a speaker.
	/// Can be either a speaker or a group of speaker (see <see cref="SpeakerableContainer"/>), or an amplifier.
	/// </summary>
	public interface ISpeakerable : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId, INotifyPropertyChanged
    {
        /// <summary>
        /// Id as a string, used to tell speakerables apart.
        /// </summary>
        string SpeakerUniqueId { get; }

		/// <summary>
		/// Settable so that assignment can be changed from outside.
		/// </summary>
		bool IsAssigned { get; set; } 

		/// <summary>
		/// Index across all containers, not within one container.
		/// </summary>
		int GlobalIndex { get; }

        int LinkedSpeakeableCount { get; }
        
		/// <summary>
		/// The speakerable container in which the speakerable is located.
		/// </summary>
		ISpeakerableContainer SpeakerableContainer { get; }

		IGroupable Groupable { get; }

		IZoneable Zoneable { get; }

        /// <summary>
        /// The way this speakerable is assigned to.
        /// </summary>
        ISpeakerWay LinkedSpeakerWay { get; set; }

        /// <summary>
        /// Check this before calling ISpeakerWay.TryAssignSpeakerable.
        /// </summary>
        bool CanBeAssignedBy(ISpeakerWay speaker);

        /// <summary>
        /// Returns the equalizer of this speakerable.
        /// </summary>
        IEqualizer GetSpeakerEq();

        /// <summary>
        /// The speaker ways assigned to this speakerable: several when its line carries several
        /// speakers (one per SpeakerMate).
        /// </summary>
        IReadOnlyObservableCollection<ISpeakerWay> LinkedSpeakerWays { get; }

        /// <summary>
        /// The SpeakerMates found on this speakerable's line (see <see cref="ICanSupportSpeakerMate"/>).
        /// </summary>
        IReadOnlyObservableCollection<ISpeakerMate> SpeakerMates { get; }

        /// <summary>
        /// Forgets the SpeakerMates found on this speakerable's line.
        /// </summary>
        void ClearSpeakerMates();
    }
}
