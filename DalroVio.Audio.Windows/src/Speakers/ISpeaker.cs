using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Entities;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows.Speakers;
using DalroVio.Events.Interfaces;
using DalroVio.Interfaces;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DalroVio.Audio.Common.Windows.Zones.SubZones;
using DalroVio.Windows.Grouping;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Audio.Windows.Speakers
{
    /// <summary>
    /// A speaker made of ways, with gain, delay, polarity, mute, zone, scene and status contracts.
    /// </summary>
    public interface ISpeaker :
        IArrayGroupableEntity,
        IEntity,
        INotifyPropertyChanged,
        IProvideUniqueId,
        ISupportReset,
        IComponentContainer,
        IStatusAware,
        IViewModelable,
        IProvideViewModelGroupId,
        IProvideName,
        ISupportEventDrivenCondition,
        IProvideEventSourceType,
        DalroVio.Entities.Interfaces.IProvideOverallMute,
        IProvideOverallPolarity,
        IProvideOverallGain,
        IProvideOverallDelay,
        IZoneableEntity,
        IProvideGain,
        IProvideRbMute,
        IInstSysStatusAware<SpeakerStatus>,
        IInstSysSceneStatusAware<SpeakerSceneStatus>,
        I4221SyncrhonizableEntity,
        IProvideDelay,
        IProvidePolarity, ISubZoneable, ICanLoadCustomFirs
    {
        /// <summary>
        /// Speaker id, apart from the unique id that comes with IProvideUniqueId.
        /// </summary>
        uint SpeakerId { get; }

        /// <summary>
        /// The speaker's name (one member for IEntity.Name and IProvideName.Name).
        /// </summary>
        new string Name { get; set; }

        bool IsAssigned { get; }

        /// <summary>
        /// The groups the speaker belongs to (a speaker container checks them with CanAssignGroups).
        /// </summary>
        IEnumerable<IGroup> Groups { get; }

        /// <summary>
        /// Whether the amplifier outputs of this speaker's ways can measure the line impedance
        /// (the health diagnosis lists only such speakers).
        /// </summary>
        bool SupportsImpedanceDiagnostics { get; }

        /// <summary>
        /// Observable, so the UI follows ways being added or removed.
        /// </summary>
        ObservableCollection<ISpeakerWay> Ways { get; }

        /// <summary>
        /// The speakerables assigned to this speaker.
        /// </summary>
        IEnumerable<ISpeakerable> LinkedMembers { get; }

        /// <summary>
        /// The way names in one string, for display.
        /// </summary>
        string WaysNames { get; }

        /// <summary>
        /// The loaded speaker configuration; setting it changes which preset the speaker uses.
        /// </summary>
        SpeakerConfiguration SpeakerPreset { get; set; }

        /// <summary>
        /// ParallelSize and ParallelMode together describe parallel wiring.
        /// </summary>
        int ParallelSize { get; set; }

        /// <summary>
        /// IsHizActive sets high-impedance use, and TransformerSettings gives the tap data for it.
        /// </summary>
        bool IsHizActive { get; set; }

        SpeakerParallelMode ParallelMode { get; set; }

        SpeakerTransformerSettings TransformerSettings { get; }

        /// <summary>
        /// Mono, stereo and multichannel sources are separate settings, and MultiChSource is a
        /// plain int.
        /// </summary>
        SpeakerMonoSourceEnum MonoSource { get; set; }
        SpeakerStereoSourceEnum StereoSource { get; set; }

        int MultiChSource { get; set; }

        /// <summary>
        /// The SpeakerMates assigned to this speaker (the mates fitted to it on its line).
        /// </summary>
        IReadOnlyObservableCollection<ISpeakerMate> SpeakerMates { get; }

        /// <summary>
        /// Assigns a SpeakerMate to this speaker; a mate already assigned is not added again.
        /// </summary>
        void AssignSpeakerMate(ISpeakerMate speakerMate);

        /// <summary>
        /// Removes a SpeakerMate from this speaker; a mate not assigned to it is ignored.
        /// </summary>
        void UnassignSpeakerMate(ISpeakerMate speakerMate);
    }
}
