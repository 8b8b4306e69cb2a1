namespace DalroVio.Audio.Common.SourceEntities
{
    using System.Collections.Generic;
    using Collections.ObjectModel;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Entities.Enums;
    using DalroVio.Entities;
    using InstallSys;
    using InstallSys.Statuses;
    using Interfaces;
    using DalroVio.Interfaces;
    using Zones;

    /// <summary>
    /// Represents a source entity
    /// </summary>
    public interface ISourceEntity : I4221SyncrhonizableEntity, IProvideName, IInstSysStatusAware<SourceStatus>, IInstSysSceneStatusAware<SourceSceneStatus>, IProvideRbGain, IProvideRbMute
    {
        #region " Cascade Event Driven Condition "
        /// <summary>
        /// Gets a collection of invalid linked zones
        /// </summary>
        IReadOnlyList<IZone> InvalidLinkedZones { get; }
        #endregion


        /// <summary>
        /// Gets the source channels quantity
        /// </summary>
        IEditableComponent<int> ChannelQuantity { get; }

        /// <summary>
        /// Gets the source channels type
        /// </summary>
        IEditableComponent<SourceChannelsTypeEnum?> SourceChannelsType { get; }

        /// <summary>
        /// Gets the source format
        /// </summary>
        IEditableComponent<SourceFormat?> SourceFormat { get; }

        /// <summary>
        /// Gets the source type
        /// </summary>
        IEditableComponent<SourceType?> SourceType { get; }

        /// <summary>
        /// Gets the source equalizer
        /// </summary>
        ISourceEqualizer Equalizer { get; }

        /// <summary>
        /// Gets the source Id
        /// </summary>
        uint SourceId { get; }

        /// <summary>
        /// Gets the Gain Component.
        /// </summary>
        IEditableComponent<double> Gain { get; }

        /// <summary>
        /// Gets the Mute Component.
        /// </summary>
        IEditableComponent<bool> Mute { get; }

        /// <summary>
        /// Gets a bindable collection of source channels
        /// </summary>
        IReadOnlyObservableList<ISourceChannel> Channels { get; }

        /// <summary>
        /// Gets the type of the source
        /// </summary>
        SourceState State { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this source entity can share its resource with the allowed channel types
        /// </summary>
        bool Sharing { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance can share
        /// </summary>
        bool CanSharing { get; }
    }
}
