using System.Collections.Generic;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Collections.Threading;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;

namespace DalroVio.Audio.Common.Windows.SourceEntities {
    /// <summary>
    /// Provides the contracts needed for a source in the Windows integration.
    /// </summary>
    public interface ISourceEntity : I4221SyncrhonizableEntity,
        IInstSysStatusAware<SourceStatus>,
        IInstSysSceneStatusAware<SourceSceneStatus>,
        IProvideRbGain,
        IProvideRbMute {
        /// <summary>
        /// An <see cref="IReadOnlyList{T}"/> of <see cref="Zones.IZone"/>s currently set in the <see cref="ISourceEntity.ChannelQuantity"/>.
        /// </summary>
        IReadOnlyList<IZone> InvalidLinkedZones { get; }
        /// <summary>
        /// <see cref="IEditableComponent{Int32}"/> containing the available channels for the <see cref="ISourceEntity"/>.
        /// </summary>
        IEditableComponent<int> ChannelQuantity { get; }
        /// <summary>
        /// <see cref="IEditableComponent{SourceChannelsTypeEnum}"/> containing the currently selected value for the stereo source channels.
        /// </summary>
        IEditableComponent<SourceChannelsTypeEnum?> SourceChannelsType { get; }
        /// <summary>
        /// <see cref="IEditableComponent{SourceFormat}"/> containing the currently selected value between digital and analog.
        /// </summary>
        IEditableComponent<SourceFormat?> SourceFormat { get; }
        /// <summary>
        /// <see cref="IEditableComponent{SourceType}"/> containing the currently selected audio format. It can be virtual (Dante), digital or analog.
        /// </summary>
        IEditableComponent<SourceType?> SourceType { get; }
        /// <summary>
        /// The <see cref="ISourceEqualizer"/> component for the <see cref="ISourceEntity"/>.
        /// </summary>
        ISourceEqualizer Equalizer { get; }
        /// <summary>
        /// The id of the <see cref="ISourceEntity"/> from DeviceSource.
        /// </summary>
        uint SourceId { get; }
        /// <summary>
        /// <see cref="IEditableComponent{Double}"/> containing the current gain value for the <see cref="ISourceEntity"/>.
        /// </summary>
        IEditableComponent<double> Gain { get; }
        /// <summary>
        /// <see cref="IEditableComponent{Boolean}"/> containing the current mute value for the <see cref="ISourceEntity"/>.
        /// </summary>
        IEditableComponent<bool> Mute { get; }
        /// <summary>
        /// All the <see cref="ISourceChannel"/> for the <see cref="ISourceEntity"/>.
        /// </summary>
        IThreadSafeReadOnlyObservableList<ISourceChannel> Channels { get; }
        /// <summary>
        /// The <see cref="SourceState"/> of the <see cref="ISourceEntity"/>.
        /// </summary>
        SourceState State { get; }
        /// <summary>
        /// States wether the <see cref="ISourceEntity"/> is shared or not.
        /// </summary>
        bool Sharing { get; set; }
        /// <summary>
        /// States wether the <see cref="ISourceEntity"/> can share its channels, for instance if is a line source.
        /// </summary>
        bool CanSharing { get; }
        /// <summary>
        /// Ensures the patching of the shared channels of the <see cref="ISourceEntity"/>.
        /// </summary>
        void EnsureSharedChannelsPatching();
        /// <summary>
        /// Gets the lowest shared channel index of the <see cref="ISourceEntity"/>.
        /// </summary>
        /// <returns>The lowest shared channel index.</returns>
        int GetMinSharedChannelIndex();
    }
}
