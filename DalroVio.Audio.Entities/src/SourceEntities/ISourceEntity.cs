/*
 * Describes an audio source as a synchronizable, resettable component container with status and
 * scene status tracking, gain and mute. Its channel count, gain, mute, channel type, format and
 * type are editable components. Channels is a thread-safe observable list of ISourceChannel items,
 * and each of those points back to an ISourceEntity root. Sharing turns channel sharing on or off,
 * CanSharing reports whether that is possible, and SharingType picks one of the SourceSharingType
 * values.
 */
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Zones;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.SourceEntities;

public enum SourceSharingType
{
    Dante = 0,
    AES67 = 1,
    /// <summary>
    /// Has no explicit value, so it is 2, one past AES67.
    /// </summary>
    Sum
}

public interface ISourceEntity : I4221SyncrhonizableEntity,
                                 ISupportReset,
                                 IComponentContainer,
                                 IProvideUniqueId,
                                 IInstSysStatusAware<SourceStatus>,
                                 IInstSysSceneStatusAware<SourceSceneStatus>,
                                 IProvideRbGain,
                                 IProvideGain,
                                 IProvideRbMute
{
    /// <summary>
    /// Read-only, unlike Sharing, which callers can set.
    /// </summary>
    bool CanSharing { get; }

    IEditableComponent<int> ChannelQuantity { get; }

    IThreadSafeReadOnlyObservableList<ISourceChannel> Channels { get; }

    ISourceEqualizer Equalizer { get; }

    IEditableComponent<double> Gain { get; }

    IReadOnlyList<IZone> InvalidLinkedZones { get; }

    IEditableComponent<bool> Mute { get; }

    bool Sharing { get; set; }

    SourceSharingType SharingType { get; }

    IEditableComponent<SourceChannelsTypeEnum?> SourceChannelsType { get; }

    IEditableComponent<SourceFormat?> SourceFormat { get; }

    uint SourceId { get; }

    IEditableComponent<SourceType?> SourceType { get; }

    SourceState State { get; }

    void EnsureSharedChannelsPatching();

    int GetMinSharedChannelIndex();
}
