using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Helpers;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Models.SourceEntity.Blocks;
using DalroVio.Audio.Windows;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Events;
using DalroVio.Events.Enums;
using DalroVio.Events.Interfaces;
using DalroVio.Mathematics;
using DalroVio.Threading;

namespace DalroVio.Audio.Models.SourceEntity
{
    /// <summary>
    /// An audio source of the system (a line or digital input, a Dante or AES67 transmitter): its channels, format, type and
    /// channel layout, its gain, mute and equalizer, the zones it is assigned to, the sharing of its channels on the linked
    /// amplifiers' Dante outputs, and what it sends to the installation system.
    /// </summary>
    public class SourceEntity : NotRemoteableEntity, ISourceEntity, IZoneable, ISupportEventDrivenCondition, IProvideEventSourceType
    {
        #region Constants

        private const string SOURCE_ID_REGISTRY_KEY = "SourceId";
        private const string SHARING_REGISTRY_KEY = "Sharing";
        private const string CHANNELS_REGISTRY_KEY = "Channels";

        #endregion

        #region Fields

        private readonly ThreadSafeObservableCollection<SourceChannel> m_channels;
        private readonly ThreadSafeObservableCollection<IZone> m_assignedZones;
        private bool m_sharing;

        #endregion

        #region Constructors

        /// <summary>
        /// The components take their details from the source model; the source id is one above the highest id of the
        /// sources already in the audio system (1 for the first), and the channels follow the channel quantity.
        /// </summary>
        public SourceEntity(IEntityModel model, Guid? id)
            : base(model, id)
        {
            var details = (BaseEntityModel.ComponentAware)model;
            // Each component is saved with the source's status under its name.
            Gain = new EditableComponent<double>(this, details.GetStateDetails<IStateDetails<double>>(StateDetailsEnum.SourceSignalLevel)) { Name = nameof(Gain) };
            Mute = new EditableComponent<bool>(this, details.GetStateDetails<IStateDetails<bool>>(StateDetailsEnum.SourceMuted)) { Name = nameof(Mute) };
            SourceFormat = new EditableComponent<SourceFormat?>(this, details.GetStateDetails<IStateDetails<SourceFormat?>>(SourceEntityWrapper.StateDetails.SourceFormat)) { Name = nameof(SourceFormat) };
            SourceType = new EditableComponent<SourceType?>(this, details.GetStateDetails<IStateDetails<SourceType?>>(SourceEntityWrapper.StateDetails.SourceType)) { Name = nameof(SourceType) };
            SourceChannelsType = new EditableComponent<SourceChannelsTypeEnum?>(this, details.GetStateDetails<IStateDetails<SourceChannelsTypeEnum?>>(SourceEntityWrapper.StateDetails.SourceChannelsType)) { Name = nameof(SourceChannelsType) };
            ChannelQuantity = new EditableComponent<int>(this, details.GetStateDetails<IStateDetails<int>>(SourceEntityWrapper.StateDetails.SourceChannelsQuantity)) { Name = nameof(ChannelQuantity) };

            // The equalizer's own gain takes the source level's range.
            Equalizer = new SourceEqualizer(this, new EditableComponent<double>(this, details.GetStateDetails<IStateDetails<double>>(StateDetailsEnum.SourceSignalLevel)) { Name = "EqualizerGain" });
            Equalizer.Initialize();

            IsSyncronizingFrom4221 = new ThreadSafe<bool>(false);
            m_channels = new ThreadSafeObservableCollection<SourceChannel>();
            m_assignedZones = new ThreadSafeObservableCollection<IZone>();
            AssignedZones = m_assignedZones.AsReadOnlyObservable();
            Zones = new ZoneCollection(this);
            Zones.CollectionChanged += zones_CollectionChanged;

            var sourceIds = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<ISourceEntity>().Select(x => x.SourceId).ToList();
            SourceId = sourceIds.Count > 0 ? sourceIds.Max() + 1 : 1;

            ChannelQuantity.PropertyChanged += channelQuantity_PropertyChanged;
            updateChannels();
        }

        #endregion

        #region Properties

        public ThreadSafe<bool> IsSyncronizingFrom4221 { get; }

        public IEditableComponent<double> Gain { get; }

        public IEditableComponent<bool> Mute { get; }

        public IEditableComponent<SourceFormat?> SourceFormat { get; }

        public IEditableComponent<SourceType?> SourceType { get; }

        public IEditableComponent<SourceChannelsTypeEnum?> SourceChannelsType { get; }

        /// <summary>
        /// How many channels the source has; the channels are added or removed to match it.
        /// </summary>
        public IEditableComponent<int> ChannelQuantity { get; }

        public SourceEqualizer Equalizer { get; }

        ISourceEqualizer ISourceEntity.Equalizer => Equalizer;

        /// <summary>
        /// The source's channels, by index.
        /// </summary>
        public ThreadSafeObservableCollection<SourceChannel> Channels => m_channels;

        IThreadSafeReadOnlyObservableList<ISourceChannel> ISourceEntity.Channels => m_channels;

        /// <summary>
        /// The id of the source in the installation system.
        /// </summary>
        public uint SourceId { get; private set; }

        public string UniqueId => Id.ToString();

        public SourceState State => SourceState.Free;

        /// <summary>
        /// A line or digital input can be shared on the linked amplifiers' Dante outputs; a source that is already on the
        /// network (Dante, AES67) cannot.
        /// </summary>
        public bool CanSharing => SourceFormat.EditableState != DalroVio.Entities.Enums.SourceFormat.Dante && SourceFormat.EditableState != DalroVio.Entities.Enums.SourceFormat.Aes67;

        /// <summary>
        /// Whether the source's channels are shared; setting it shares (or releases) every channel.
        /// </summary>
        public bool Sharing
        {
            get { return m_sharing; }
            set
            {
                if (m_sharing == value)
                    return;
                m_sharing = value;
                EnsureSharedChannelsPatching();
                OnPropertyChanged(nameof(Sharing));
            }
        }

        public SourceSharingType SharingType => SourceFormat.EditableState == DalroVio.Entities.Enums.SourceFormat.Aes67 ? SourceSharingType.AES67 : SourceSharingType.Dante;

        /// <summary>
        /// The zones the source is assigned to.
        /// </summary>
        public ZoneCollection Zones { get; }

        /// <summary>
        /// The zones the source is assigned to, as an observable list (kept in step with <see cref="Zones"/> before the
        /// assignment hooks run).
        /// </summary>
        protected IReadOnlyObservableList<IZone> AssignedZones { get; }

        /// <summary>
        /// Raised when the source reports an event (the installation system's event-driven conditions listen to it).
        /// </summary>
        public event EventHandler<GarsalinEvent> RaiseEvent;

        /// <summary>
        /// A source's events come from the program, not from a device.
        /// </summary>
        public EventType EventType => EventType.Software;

        /// <summary>
        /// The assigned zones that can no longer take the source (<see cref="CanBeAssignedTo"/>).
        /// </summary>
        public IReadOnlyList<DalroVio.Audio.Common.Zones.IZone> InvalidLinkedZones =>
            Zones.Where(zone => !CanBeAssignedTo(zone)).OfType<DalroVio.Audio.Common.Zones.IZone>().ToList();

        IEditableComponent<double> IProvideRbGain.ProvideGain => Gain;

        IEditableComponent<double> IProvideGain.ProvideGain => Gain;

        IEditableComponent<bool> IProvideRbMute.ProvideMute => Mute;

        public double OverallGroupGain => Gain.EditableState;

        public bool OverallGroupMute => Mute.EditableState;

        public string ZoneableName => Name;

        public int ZoneableGlobalIndex => (int)SourceId;

        public int Size => m_channels.Count;

        #endregion

        #region Zones

        /// <summary>
        /// A source with at least one channel can be assigned to a zone.
        /// </summary>
        public bool CanBeAssignedTo(IZone zone)
        {
            return zone != null && m_channels.Count > 0;
        }

        private void zones_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (IZone zone in e.OldItems)
                {
                    m_assignedZones.Remove(zone);
                    OnUnassignedFromZone(zone);
                }
            if (e.NewItems != null)
                foreach (IZone zone in e.NewItems)
                {
                    m_assignedZones.Add(zone);
                    OnAssignedToZone(zone);
                }
        }

        protected virtual void OnAssignedToZone(IZone zone)
        {
            OnPropertyChanged(nameof(Zones));
        }

        protected virtual void OnUnassignedFromZone(IZone zone)
        {
            OnPropertyChanged(nameof(Zones));
        }

        #endregion

        #region Channels

        private void channelQuantity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IEditableComponent.EditableState))
                updateChannels();
        }

        /// <summary>
        /// Adds channels at the end, or removes the last ones, until there are as many as the channel quantity.
        /// </summary>
        private void updateChannels()
        {
            var quantity = Math.Max(0, ChannelQuantity.EditableState);
            while (m_channels.Count < quantity)
            {
                var channel = new SourceChannel(this, m_channels.Count);
                channel.AssociatedAmplifiersId.CollectionChanged += onChannelAssociatedAmplifiersIdOnCollectionChanged;
                m_channels.Add(channel);
            }
            while (m_channels.Count > quantity)
            {
                var channel = m_channels[m_channels.Count - 1];
                m_channels.Remove(channel);
                channel.AssociatedAmplifiersId.CollectionChanged -= onChannelAssociatedAmplifiersIdOnCollectionChanged;
                channel.Dispose();
            }
            OnPropertyChanged(nameof(Size));
        }

        /// <summary>
        /// A channel's linked amplifiers changed: the shared outputs follow.
        /// </summary>
        protected virtual void onChannelAssociatedAmplifiersIdOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            EnsureSharedChannelsPatching();
        }

        /// <summary>
        /// Each channel shares (or releases) its linked amplifiers' outputs as the source does.
        /// </summary>
        public void EnsureSharedChannelsPatching()
        {
            foreach (var channel in m_channels)
                channel.Sharing = m_sharing;
        }

        /// <summary>
        /// The lowest index of the channels that are shared, or -1 when none is.
        /// </summary>
        public int GetMinSharedChannelIndex()
        {
            return m_channels.Where(c => c.Sharing).Select(c => c.Index).DefaultIfEmpty(-1).Min();
        }

        #endregion

        #region Reset

        /// <summary>
        /// A source can be reset when its gain or mute is away from the default.
        /// </summary>
        public bool CanReset()
        {
            return Gain.EditableState != Gain.StateDetails.Default
                   || Mute.EditableState != Mute.StateDetails.Default;
        }

        #endregion

        #region Installation system

        public virtual SourceStatus GetInstallSysStatus()
        {
            return new SourceStatus
            {
                Id = SourceId,
                Name = Name,
                Type = SourceFormat.EditableState,
                Icon = SourceType.EditableState,
                Kind = SourceChannelsType.EditableState,
                Transmitter = Name,
                IsHidden = false,
                Channels = m_channels.Select(c => new SourceStatus.SourceChannelStatus { SourceId = SourceId, DanteName = c.Name }).ToList()
            };
        }

        public bool SetInstallSysStatus(SourceStatus status)
        {
            Name = status.Name;
            SourceFormat.EditableState = status.Type;
            SourceType.EditableState = status.Icon;
            SourceChannelsType.EditableState = status.Kind;
            ChannelQuantity.EditableState = status.Channels?.Count ?? 0;
            for (var i = 0; i < m_channels.Count; i++)
                m_channels[i].Name = status.Channels[i].DanteName;
            return true;
        }

        public SourceSceneStatus GetInstallSysSceneStatus()
        {
            return new SourceSceneStatus
            {
                SourceId = SourceId,
                Gain = Gain.EditableState.DbToLinear(),
                Mute = Mute.EditableState,
                Filters = EqualizerInstSysHelper.GetIirFilterStatuses(Equalizer)
            };
        }

        public bool SetInstallSysSceneStatus(SourceSceneStatus status)
        {
            Gain.EditableState = status.Gain.LinearToDB();
            Mute.EditableState = status.Mute;
            return EqualizerInstSysHelper.SetIirFilterStatuses(Equalizer, status.Filters);
        }

        #endregion

        #region Status

        protected override IEnumerable<DalroVio.Entities.Components.IComponent> GetComponents()
        {
            return base.GetComponents().Concat(new DalroVio.Entities.Components.IComponent[] { Gain, Mute, SourceFormat, SourceType, SourceChannelsType, ChannelQuantity, Equalizer.Gain });
        }

        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            return base.GetChildren().Concat(new IComponentContainer[] { Equalizer }).Concat(m_channels);
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.System)
        {
            var status = base.GetStatus(operation);
            status.Registry[SOURCE_ID_REGISTRY_KEY] = SourceId;
            status.Registry[SHARING_REGISTRY_KEY] = Sharing;
            status.Registry[CHANNELS_REGISTRY_KEY] = m_channels.Select(c => c.GetStatus(operation)).ToList();
            return status;
        }

        /// <summary>
        /// The stored channels, source id and sharing come back after the components (the channel quantity creates the
        /// channels), in that order.
        /// </summary>
        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.System)
        {
            base.InnerSetStatus(status, operation);
            if (status.Registry.TryGetValue(CHANNELS_REGISTRY_KEY, out var channels) && channels is IList<BaseStatus> channelStatuses)
            {
                for (var i = 0; i < channelStatuses.Count && i < m_channels.Count; i++)
                    m_channels[i].SetStatus(channelStatuses[i], operation);
            }
            if (status.Registry.TryGetValue(SOURCE_ID_REGISTRY_KEY, out var sourceId))
                SourceId = Convert.ToUInt32(sourceId);
            if (status.Registry.TryGetValue(SHARING_REGISTRY_KEY, out var sharing))
                Sharing = Convert.ToBoolean(sharing);
        }

        protected override void DisposeReferences()
        {
            ChannelQuantity.PropertyChanged -= channelQuantity_PropertyChanged;
            Zones.CollectionChanged -= zones_CollectionChanged;
            ChannelsStatusesManager.Istance.RemoveSourceEntity(this);
            foreach (var channel in m_channels)
                channel.AssociatedAmplifiersId.CollectionChanged -= onChannelAssociatedAmplifiersIdOnCollectionChanged;
            base.DisposeReferences();
        }

        #endregion
    }
}
