/*
 * Models one amplifier channel: a mute that can be merged with group mutes and is sent to the
 * device as SetChannelMute, plus device-reported protection, signal presence and output voltage
 * level. The internal constructor builds the group collection, and _Initialize must then be called
 * exactly once to set Module and Index, cache the global index and build the components. Adding
 * the channel to a group or removing it merges or unmerges that group's mute, and mute edits
 * recompute OverallGroupMute and OverallMute. Incoming status and meter operations write remote
 * state by module index and channel index, and a link loss invalidates it. Status copy and paste
 * carries the base mute and is guarded by the device family ID.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Security;
using DalroVio.Audio.Models;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities.Components.Multi;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Models
{
    public partial class Channel : FeatureableComponentContainer, IGroupable, Common.Interfaces.IProvideOverallMute, DalroVio.Entities.Interfaces.IProvideOverallMute, IProvideOverallPolarity, IProvideOverallGain,
									IProvideOverallDelay, IAccessManagedObject, ISupportGlobalIndex, IProvideRbMute
	{
        #region Constants

        private const bool RESET_DEADLINE = false;
        private const string NAME = "Channel";
        private const string DESCRIPTION = "The audio amplifier channel";
        /// <summary>
        /// Static delay shared by every channel, passed to Amplifier.InvokeCommand when the mute is
        /// resynchronized with the device.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(50.0);

        #endregion

        #region Fields

        /// <summary>
        /// Cached once in _Initialize and used by GetIdentifier and GetContainerName, whereas the
        /// GlobalIndex property recomputes its value on every read.
        /// </summary>
        private int m_GlobalIndex;
        private string m_overallMuteDescription;
        /// <summary>
        /// Backing fields for the overall mute values; they change only through the private
        /// setters, which raise PropertyChanged only when the value differs.
        /// </summary>
        private bool m_overallGroupMute;
        private bool m_overallMute;

        #endregion

        #region Properties

        #region IGroupable

        public Module Module { get; private set; }

        public int Index { get; private set; }

        #endregion

        #region ISupportGlobalIndex

        /// <summary>
        /// Returns the amplifier-wide GlobalIndex.
        /// </summary>
        public int GroupableGlobalIndex { get { return GlobalIndex; } }

        public virtual int Size { get { return 1; } }

        /// <summary>
        /// User-facing and 1-based, so global index 5 gives "CH 6".
        /// </summary>
        public virtual string GroupableName { get { return "CH " + (GroupableGlobalIndex + 1); } }

        /// <summary>
        /// Reads walk the module layout each time; assigning to this property has no effect.
        /// </summary>
        public int GlobalIndex { get { return GetGlobalIndex(); } set { } }

        public int GlobalIndexForUser { get { return GlobalIndex + 1; } }

        #endregion

        #region Commands

        /// <summary>
        /// Merges its own state with group mutes using OR, so the channel counts as muted when any
        /// merged source is muted.
        /// </summary>
        public RemoteableMultiComponent.WithCommand<bool> Mute { get; private set; }

        #endregion

        #region Data Chunk

        public RemoteComponent<ProtectionType> Protection { get; private set;}

        public RemoteComponent<bool> SignalPresence { get; private set;}

        public RemoteComponent<int> OutputVoltageLevel { get; private set;}

        #endregion

        #region IGroupable Members

        public GroupCollection Groups { get; private set; }
        #endregion

        #region IAccessManagedObject Members

        /// <summary>
        /// Both ID and description are the container name, for example "Channel 3" for global index
        /// 2.
        /// </summary>
        public string AclObjectId { get { return GetContainerName(); } }

        public string ObjectDescription { get { return GetContainerName(); } }

        public IAccessManagedObject AclParent { get { return Module; } }

        public bool IsEditable { get { return this.Check(OperationType.Write); } }

        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// The group collection is created before _Initialize runs, so an OnCreateGroupCollection
        /// override must not depend on Module or Index.
        /// </summary>
        internal Channel()
        {
            this.Groups = this.CreateGroupCollection();
            // Membership changes drive the merging and unmerging of group mutes in
            // OnGroupsCollectionChanged.
            this.Groups.CollectionChanged += this.OnGroupsCollectionChanged;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Only changes to the base or merged editable state trigger a recompute; other property
        /// names are ignored.
        /// </summary>
        private void Mute_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "BaseEditableState":
                case "MergedEditableState":
                    UpdateOverallMute();
                    break;
            }
        }

        #endregion

        #region IGroupable Members

        /// <summary>
        /// The base channel accepts no group; subclasses opt in by overriding.
        /// </summary>
        public virtual bool CanBeGroupedBy(IGroup group) { return false; }

        /// <summary>
        /// Removal goes through the group's own member list rather than through this channel's
        /// Groups collection.
        /// </summary>
        public bool UnassignFromGroup(IGroup group) { return group.Members.Remove(this); }
        #endregion

        #region IProvideOverallGain Members

        public virtual string AmplifierName { get { return this.Module.Amplifier.Name; } }
        public Guid AmplifierGuid { get { return this.Module.Amplifier.Id; } }

        /// <summary>
        /// With no group gain or delay, the base channel reports 0.0 for the overall gain and delay
        /// unless a subclass overrides these members.
        /// </summary>
        public virtual double OverallGroupGain { get { return 0.0; } }

        public virtual double OverallGain { get { return this.OverallGroupGain; } }

        public virtual double OverallGroupDelay { get { return 0.0; } }

        public virtual double OverallDelay { get { return this.OverallGroupDelay; } }

        #endregion

        #region Methods

        /// <summary>
        /// The operation argument is not used. The status is keyed by the container's full name and
        /// carries the device family ID and the base mute.
        /// </summary>
        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var baseStatus = new BaseStatus
            {
                Id = StatusHelper.GetContainerFullName(this)
            };
            
                if (!baseStatus.Registry.ContainsKey("DeviceFamilyId"))
                {
                    baseStatus.Registry.Add("DeviceFamilyId", this.Module.Amplifier.Model.DeviceFamily.ID);
                }
           
				// Only the channel's own mute is stored, not the contributions merged in from
				// groups.
				baseStatus.Registry.Add("mute", Mute.BaseEditableState);
            
            return baseStatus;
        }

        /// <summary>
        /// A status from another device family is rejected, while a status without a DeviceFamilyId
        /// entry is accepted. The "mute" entry must be present and must hold a boxed bool for the
        /// cast to succeed.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            if (status.Registry.ContainsKey("DeviceFamilyId") &&
                Convert.ToInt32(
                    status.Registry["DeviceFamilyId"]) !=
                this.Module.Amplifier.Model.DeviceFamily.ID)
            {
                throw new InvalidOperationException("CopyAndPaste_SourceAndDestinationDiffer");
            }

            Mute.BaseEditableState = (bool) status.Registry["mute"];
        }

        /// <summary>
        /// Checks the result of the overridable factory: it must not be null and must belong to
        /// this channel.
        /// </summary>
        private GroupCollection CreateGroupCollection()
        {
            GroupCollection collection = this.OnCreateGroupCollection();
            if (collection == null) { throw new InvalidOperationException("A valid group collection must be provided"); }
            if (collection.Parent != this) { throw new InvalidOperationException("The group collection must expose the current channel as a Parent"); }
            return collection;
        }

        protected virtual GroupCollection OnCreateGroupCollection()
        {
            return new GroupCollection(this);
        }

        /// <summary>
        /// Reset is refused because it carries no list of old items to unmerge. Old items are
        /// handled before new ones, so in a Replace the previous group's mute is unmerged before
        /// the new group's mute is merged.
        /// </summary>
        private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                throw new InvalidOperationException("Cannot handle a Reset event!");
            }

            if (e.OldItems != null)
            {
                foreach (IGroup group in e.OldItems) { this.OnUnassignedFromGroup(group); }
            }

            if (e.NewItems != null)
            {
                foreach (IGroup group in e.NewItems) { this.OnAssignedToGroup(group); }
            }
        }

        /// <summary>
        /// The group's channel mute is found by the identity of its descriptor, and the first match
        /// is used. Groups that are not component containers, or that have no such mute, are
        /// ignored.
        /// </summary>
        protected virtual void OnUnassignedFromGroup(IGroup group)
        {
            var container = group as IComponentContainer;
            if (container != null)
            {
                var otherMute = container.FindComponents<IEditableComponent<bool>>((c => c.StateDetails.Descriptor == Audio.Models.Components.Descriptors.ChannelMuteStateDescriptor.Instance)).FirstOrDefault();
                if (otherMute != null)
                    Mute.Unmerge(otherMute);
            }
        }

        protected virtual void OnAssignedToGroup(IGroup group)
        {
            var container = group as IComponentContainer;
            if (container != null)
            {
                var otherMute = container.FindComponents<IEditableComponent<bool>>((c => c.StateDetails.Descriptor == Audio.Models.Components.Descriptors.ChannelMuteStateDescriptor.Instance)).FirstOrDefault();
                if (otherMute != null)
                    Mute.Merge(otherMute);
            }
        }

        /// <summary>
        /// A second call throws because Module is already set. Module and Index must be assigned
        /// before GetGlobalIndex, which reads them. The Initialize hook runs before
        /// InitializeComponents, so at that point Mute and the other components do not exist yet.
        /// </summary>
        internal void _Initialize(Module parent, int index)
        {
            if(this.Module != null) { throw new InvalidOperationException("The channel is already initialized!"); }

            this.Module = parent;
            this.Index = index;
			// Requires the Channels arrays of all preceding modules to be available on the
			// amplifier.
			this.m_GlobalIndex = this.GetGlobalIndex();

            this.Initialize();
            this.InitializeComponents();
            this.InitializeChildren();
		}

        protected virtual void Initialize() {  }

        /// <summary>
        /// Builds the channel's components from the amplifier model's state details; mute edits are
        /// sent to the device once the amplifier is not initializing.
        /// </summary>
        protected virtual void InitializeComponents()
        {
            var model = (IComponentAwareEntityModel)this.Module.Amplifier.Model;

            // The merge function a || b means that one muted source (own or group) mutes the
            // merged state.
            this.Mute = new RemoteableMultiComponent.WithCommand<bool>(this, model.GetStateDetails<IStateDetails<bool>>(Audio.Models.Components.Descriptors.ChannelMuteStateDescriptor.Instance), (a, b) => a || b, null, this.OnResynchronizeMute, nameof(Mute));
            // Edits are forwarded to the device only after the amplifier has finished
            // initializing.
            this.Mute.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
            this.Mute.PropertyChanged += this.Mute_PropertyChanged;
            this.Protection = new RemoteComponent<ProtectionType>(this, model.GetStateDetails<IStateDetails<ProtectionType>>(Audio.Models.Components.Descriptors.ProtectionStateDescriptor.Instance), nameof(Protection));
            this.SignalPresence = new RemoteComponent<bool>(this, model.GetStateDetails<IStateDetails<bool>>(Audio.Models.Components.Descriptors.SignalPresenceStateDescriptor.Instance), nameof(SignalPresence));
            this.OutputVoltageLevel = new RemoteComponent<int>(this, model.GetStateDetails<IStateDetails<int>>(Audio.Models.Components.Descriptors.OutputVoltageLevelStateDescriptor.Instance), nameof(OutputVoltageLevel));

            // Amplifier renames are relayed as a change of AmplifierName, which is derived from
            // the amplifier's name.
            this.Module.Amplifier.PropertyChanged += this.Amplifier_PropertyChanged;
        }

        private void Amplifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name") { OnPropertyChanged("AmplifierName"); }
        }
        #endregion

        #region Protected Methods

        protected internal bool IsNotInitializing()
        {
            return !this.Module.Amplifier.IsInitializing;
        }

        protected virtual void InitializeChildren() { }

        /// <summary>
        /// These internal entry points forward to protected virtual hooks; in this class the hooks
        /// for failed or discarded commands and for link up do nothing.
        /// </summary>
        internal void _ReportCommandFailed(Command command)
        {
            OnCommandFailed(command);
        }

        protected virtual void OnCommandFailed(Command command) { }

        internal void _ReportCommandDiscarded(Command oldCommand, Command newCommand, bool deadlineResetted)
        {
            OnCommandDiscarded(oldCommand, newCommand, deadlineResetted);
        }

        protected virtual void OnCommandDiscarded(Command oldCommand, Command newCommand, bool deadlineResetted)
        {
            // nothing to do
        }

        internal void _OnLinkUp()
        {
            OnLinkUp();
        }

        protected virtual void OnLinkUp() { }

        internal void _OnLinkDown()
        {
            OnLinkDown();
        }

        /// <summary>
        /// Every remote state is invalidated, and the output voltage is then set back to its
        /// default, so the meter shows the default instead of the last reading taken before the
        /// link dropped.
        /// </summary>
        protected virtual void OnLinkDown()
        {
            this.Mute.InvalidateRemoteState();
            this.OutputVoltageLevel.InvalidateRemoteState();
            this.Protection.InvalidateRemoteState();
            this.SignalPresence.InvalidateRemoteState();

            this.OutputVoltageLevel.UpdateRemoteState(this.OutputVoltageLevel.StateDetails.Default);
        }

        internal IEnumerable<Command> _GetRealignSubCommands()
        {
            return GetRealignSubCommands();
        }

        /// <summary>
        /// Realignment resends the current editable mute state to bring the device in line with the
        /// model.
        /// </summary>
        protected virtual IEnumerable<Command> GetRealignSubCommands()
        {
            yield return new SetChannelMute(this.GetIdentifier(), this.Mute.EditableState);
        }

        /// <summary>
        /// Adds the channel counts of all modules before this one, then this channel's index.
        /// Example: if modules 0 and 1 have 4 and 2 channels, channel index 1 of module 2 gives 4 +
        /// 2 + 1 = 7.
        /// </summary>
        private int GetGlobalIndex()
		{
			var res = 0;
			Amplifier amp = this.Module.Amplifier;
			for (var mIndex = 0; mIndex < this.Module.Index; ++mIndex)
			{
				res += amp.Modules[mIndex].Channels.Length;
			}
			return res + this.Index;
		}

        internal ChannelIdentifier _GetIdentifier()
        {
            return this.GetIdentifier();
        }

        /// <summary>
        /// The device identifier is the cached global index plus one, cast to byte, so global index
        /// 7 gives identifier 8.
        /// </summary>
        protected virtual ChannelIdentifier GetIdentifier() { return (ChannelIdentifier)(byte)(this.m_GlobalIndex + 1); } // Channel index starts from 1

        protected virtual void OnResynchronizeMute(bool value)
        {
            // Resynchronization queues a SetChannelMute with the shared 50 ms delay rather than
            // sending it immediately.
            this.Module.Amplifier.InvokeCommand(new SetChannelMute(GetIdentifier(), value), m_InvokeDelay, false);
        }

        #endregion

        #region Operations

        internal bool _UpdateStatusOperationHandler(UpdateStatus operation)
        {
            return OnUpdateStatusOperation(operation);
        }

        /// <summary>
        /// This channel's entry is picked by module index, then by channel index. When no signal is
        /// present, the output voltage is forced to its default rather than being left at the last
        /// metered value.
        /// </summary>
        protected virtual bool OnUpdateStatusOperation(UpdateStatus operation)
        {
            var moduleStatus = operation.Status.Modules[this.Module.Index];
            var channelsStatus = moduleStatus.Channels[this.Index];

            this.SignalPresence.UpdateRemoteState(channelsStatus.IsSignalPresent);
            if(!channelsStatus.IsSignalPresent)
            {
                this.OutputVoltageLevel.UpdateRemoteState(this.OutputVoltageLevel.StateDetails.Default);
            }
            this.Protection.UpdateRemoteState(channelsStatus.Protection);
            this.Mute.UpdateRemoteState(channelsStatus.IsMuted);

            return true;
        }

        internal bool _UpdateMetersOperationHandler(UpdateMeters operation)
        {
            return OnUpdateMetersOperation(operation);
        }

        protected virtual bool OnUpdateMetersOperation(UpdateMeters operation)
        {
            // Meters are indexed first by module, then by channel within that module.
            var voltageLevel = operation.VoltageMeters[this.Module.Index][this.Index];
            this.OutputVoltageLevel.UpdateRemoteState(voltageLevel);

            return true;
        }
        
        internal bool _UpdateVoltagesOperationHandler(UpdateVoltages operation)
        {
            return OnUpdateVoltagesOperation(operation);
        }

        /// <summary>
        /// The base channel takes no action on voltage updates or on accept and reject reports, and
        /// reports each of them as handled by returning true.
        /// </summary>
        protected virtual bool OnUpdateVoltagesOperation(UpdateVoltages operation)
        {
            return true;
        }

        internal bool _ReportAcceptOperationHandler(ReportAccept operation)
        {
            return OnReportAcceptOperation(operation);
        }

        protected virtual bool OnReportAcceptOperation(ReportAccept operation)
		{
			return true;
		}

        internal bool _ReportRejectOperationHandler(ReportReject operation)
        {
            return OnReportRejectOperation(operation);
        }

        protected virtual bool OnReportRejectOperation(ReportReject operation)
        {
            return true;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Lists the four components this container exposes to the component framework.
        /// </summary>
        protected override IEnumerable<DalroVio.Entities.Components.IComponent> GetComponents() 
        {
            yield return this.Mute;
            yield return this.OutputVoltageLevel;
            yield return this.Protection;
            yield return this.SignalPresence;
        }

        protected override IComponentContainer GetParent() { return Module; }

        /// <summary>
        /// Uses the cached 1-based global index, for example "Channel 8" for global index 7.
        /// </summary>
        protected override string GetContainerName() { return NAME + " " + (this.m_GlobalIndex + 1); }

        protected override string GetContainerDescription() { return DESCRIPTION; }

        #endregion

        #region IProvideOverallMute

        public bool OverallGroupMute
        {
            get { return m_overallGroupMute; }
            private set
            {
                if (m_overallGroupMute == value) { return; }

                m_overallGroupMute = value;

                OnPropertyChanged("OverallGroupMute");
            }
        }

        public bool OverallMute
        {
            get { return m_overallMute; }
            private set
            {
                if (m_overallMute == value) { return; }

                m_overallMute = value;

                OnPropertyChanged("OverallMute");
            }
        }

        /// <summary>
        /// OverallGroupMute mirrors the merged state, and OverallMute is set when either the group
        /// or the channel itself is muted. Example: base false and merged true make both values
        /// true.
        /// </summary>
        protected virtual void UpdateOverallMute()
        {
            OverallGroupMute = Mute.MergedEditableState;
            OverallMute = OverallGroupMute || Mute.BaseEditableState;
            UpdateOverallMuteDescription();
        }

        /// <summary>
        /// The base implementation always supplies an empty string, which the setter stores as
        /// null.
        /// </summary>
        protected virtual void UpdateOverallMuteDescription()
        {
            string value = String.Empty;
            OverallMuteDescription = value;
        }

        /// <summary>
        /// Empty or whitespace-only values are normalized to null before they are stored.
        /// </summary>
        public string OverallMuteDescription
        {
            get { return m_overallMuteDescription; }
            private set
            {
                if (value == m_overallMuteDescription)
                {
                    return;
                }
                if (String.IsNullOrWhiteSpace(value))
                {
                    value = null;
                }
                m_overallMuteDescription = value;

                OnPropertyChanged("OverallMuteDescription");
            }
        }

        #endregion

        #region IProvideOverallPolarity

        /// <summary>
        /// The base channel reports no group polarity and no polarity cancellation.
        /// </summary>
        public bool OverallGroupPolarity { get { return false; } }

        public bool DoesOverallPolarityCancelPolarity { get { return false; } }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Exposes the same Mute instance through the IEditableComponent&lt;bool&gt; interface.
        /// </summary>
        public IEditableComponent<bool> ProvideMute
        {
            get { return Mute; }
        }

        #endregion
    }
}
