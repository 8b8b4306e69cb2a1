using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.Speakers
{
    /// <summary>
    /// Represent a structure to which you can assign a speaker or amplifier
    /// or a group of speakers. Can be either a speaker, or a unexplored port or
    /// a amplifier.
    /// </summary>
    /// <remarks>
    /// Only speakers are wired to an amplifier amp and can therefore be verified whether
    /// the assignment is valid and which speakers are not assigned to actual speaker.
    /// It means that I have a group of speakers and I want to verify if they are correctly assigned
    /// to the speaker mapping structure, I have to ask the speaker mapping structure what are not assigned.
    /// </remarks>
    public interface ISpeakerableContainer : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId, ISupportGlobalIndex
    {
        /// <summary>
        /// Guid identifies the container.
        /// </summary>
        Guid Guid { get; }
        bool HasAssignedWays { get; }
        IEnumerable<ISpeakerable> Speakerables { get; }
        IEnumerable<IGroupable> Groupables { get; }
        IEnumerable<IZoneable> Zoneables { get; }
        /// <summary>
        /// An Enable value, not a bool, unlike ISpeaker.IsHizActive.
        /// </summary>
        Enable IsHiZActive { get; }

        /// <summary>
        /// Tells whether assigning one speaker way joins the others.
        /// </summary>
        bool IsAssigningSpeakerWaysJoined { get; set; }

        /// <summary>
        /// Applies the given transformer tap for high-impedance use.
        /// </summary>
        void ActivateHiZTap(TransformerPowerTap tap);

        /// <summary>
        /// Determines whether this instance can load speaker preset.
        /// Same as the ISpeaker but common in both containers.
        /// </summary>
        /// <param name="speakerPreset">The speaker preset.</param>
        bool CanLoadSpeakerPreset(SpeakerConfiguration speakerPreset, bool isLoadingSingleWay);

        /// <summary>
        /// Determines whether this instance [can assign groups] the specified groups.
        /// Same as the ISpeaker.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can assign groups] the specified groups; otherwise, <c>false</c>.
        /// </returns>
        bool CanAssignGroups(IEnumerable<IGroup> groups);

        /// <summary>
        /// Determines whether this instance [can assign zones] the specified zones.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can assign zones] the specified zones; otherwise, <c>false</c>.
        /// </returns>
        bool CanAssignZones(IEnumerable<IZone> zones);

        /// <summary>
        /// Gives back count free speakerables for the preset in the out list; returns false when
        /// there are not enough free, and the list must not be used then.
        /// </summary>
        bool TryGetFreeSpeakerables(SpeakerConfiguration speakerPreset, int count, out List<ISpeakerable> speakerables, bool isLoadingSingleWay);

        /// <summary>
        /// Tries the load speaker information.
        /// </summary>
        /// <param name="speakerPreset">The speaker preset.</param>
        /// <param name="wayIndex">The way index.</param>
        /// <param name="wayToLoad">The way to load.</param>
        bool TryLoadSpeakerInfo(SpeakerConfiguration speakerPreset, int wayIndex, int wayToLoad);

        /// <summary>
        /// Tries the split ways.
        /// </summary>
        bool TrySplitWays();
    }
}
