/*
 * A speaker container that exposes its ways as speakerables, groupables and zoneables. It checks
 * and applies speaker presets, group and zone assignments, Hi-Z tap activation and way splitting.
 * The Can and Try methods report their outcome as a bool rather than throwing a result type.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Entities.RoutingLayout;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Audio.Common.Zones;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;

namespace DalroVio.Audio.Entities.Speakers;

public interface ISpeakerableContainer : IComponentContainer, ISupportGlobalIndex
{
    Guid Guid { get; }

    bool HasAssignedWays { get; }

    IEnumerable<ISpeakerable> Speakerables { get; }

    IEnumerable<IGroupable> Groupables { get; }

    IEnumerable<IZoneable> Zoneables { get; }

    Enable IsHiZActive { get; }

    bool IsAssigningSpeakerWaysJoined { get; set; }

    StringComponent SpeakerNameUser { get; }

    void ActivateHiZTap(TransformerPowerTap tap);

    bool CanLoadSpeakerPreset(SpeakerConfiguration speakerPreset, bool isLoadingSingleWay);

    bool CanAssignGroups(IEnumerable<IGroup> groups);

    bool CanAssignZones(IEnumerable<IZone> zones);

    /// <summary>
    /// Tries to find count free ways for the preset and hands them back through the out list.
    /// isLoadingSingleWay matches the same flag on CanLoadSpeakerPreset.
    /// </summary>
    bool TryGetFreeSpeakerables(SpeakerConfiguration speakerPreset, int count, out List<ISpeakerable> speakerables, bool isLoadingSingleWay);

    bool TryLoadSpeakerInfo(SpeakerConfiguration speakerPreset, int wayIndex, int wayToLoad);

    bool TrySplitWays();
}
