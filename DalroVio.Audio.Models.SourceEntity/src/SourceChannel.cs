/*
 * Models one channel of an audio source that can be linked to amplifiers and, when sharing is on,
 * can take over one free Dante output on each linked amplifier and route its signal there.
 * Linking, unlinking and sharing changes all go through a map from amplifier id to the output
 * taken, guarded by that map's write lock. Amplifiers removed from the audio system are unlinked
 * through the EntityRemoved subscription made in the constructor and dropped again on disposal.
 * GetStatus and SetStatus save and restore the name, index, links, sharing flag and the chosen
 * outputs, and SetStatus must restore the links before sharing and the saved outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Enums;
using DalroVio.Events;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.SourceEntity
{
    public class SourceChannel : ComponentContainer, ISourceChannel, IStatusAware
    {
        #region Constants

        /// <summary>
        /// Limit in UTF-8 bytes, not characters, applied when a name is validated.
        /// </summary>
        private const int MAX_LABEL_SIZE = 32;
        private const string NAME_REGISTRY_KEY = "Name";
        private const string INDEX_REGISTRY_KEY = "Index";
        private const string STATUS_REGISTRY_KEY = "Status";
        private const string ASSOCIATED_AMPLIFIERS_GUID_REGISTRY_KEY = "AssociatedAmplifiersId";
        private const string ASSOCIATED_SIGNAL_SOURCE_INDEX_REGISTRY_KEY = "AssociatedSignalSourceIndex";
        private const string SHARING_REGISTRY_KEY = "Sharing";
        private const string SHARING_DEVICE_REGISTRY_KEY = "SharingDevice";
        /// <summary>
        /// Characters matched here are replaced by an underscore in channel names, e.g. "Mic.L=1"
        /// becomes "Mic_L_1".
        /// </summary>
        private static readonly Regex m_channelLabelValidation = new Regex("[=@\\.\\t\\r]");
        #endregion

        #region members

        /// <summary>
        /// Amplifier id to the Dante output this channel has taken over for sharing; its lock is
        /// held for every multi-step change to these entries.
        /// </summary>
        private readonly ThreadSafeDictionary<Guid, IDanteRoute> m_matchedAmpliIdsDanteOuts;
        private string m_name;
        private bool m_sharing;
        private SourceChannelStatus m_status;
        private readonly ThreadSafeObservableCollection<Guid> m_associatedAmplifiersId;
        /// <summary>
        /// Amplifier id to a saved output position, filled only by SetStatus and read by rematch
        /// right after.
        /// </summary>
        private Dictionary<Guid, int> m_restoredPreviousLinkedDanteOuts;
        #endregion
         #region properties

        public ISourceEntity RootEntity => Parent;

        IEntity IHaveRootEntity.RootEntity => Parent;

        public string Name
        {
            get { return m_name; }
            // An invalid or duplicate name is ignored silently, so the old name stays and no
            // change is raised.
            set
            {
                if (m_name == value)
                    return;
                if (!TryValidateChannelName(Parent, value, out var newName))
                    return;
                var oldName = m_name;
                m_name = newName;
                // The change carries both the old and the new value, under the same key used for
                // saving the name.
                OnPropertyChanged(oldName, m_name, propertyName: NAME_REGISTRY_KEY);
            }
        }
        public SourceChannelStatus Status
        {
            get { return m_status; }
            private set
            {
                if (m_status == value) return;
                m_status = value;
                OnPropertyChanged(STATUS_REGISTRY_KEY);
            }
        }
        public int Index { get; private set; }
        public ThreadSafeObservableCollection<Guid> AssociatedAmplifiersId
        {
            get { return m_associatedAmplifiersId; }
        }
        public int AssociatedSignalSourceIndex { get; set; }
        /// <summary>
        /// Turning sharing on takes effect only when every linked amplifier has a free output;
        /// otherwise the setter returns without raising a change. Turning it off always does.
        /// </summary>
        public bool Sharing
        {
            get { return m_sharing; }
            set
            {
                if (m_sharing == value)
                    return;
                // canShare runs in both directions; it only blocks turning sharing on, and when
                // turning off the routes it returns are not used, because manageShare then only
                // releases outputs.
                if (!canShare(out var danteRoutes) && value)
                    return;
                m_sharing = value;
                manageShare(danteRoutes);

                OnPropertyChanged(SHARING_REGISTRY_KEY);
            }
        }
        public SourceEntity Parent { get; private set; }

        /// <summary>
        /// The Dante transmitter (device) this channel is paired with: the source's name, which the status manager
        /// matches with the device name.
        /// </summary>
        public string DanteTransmitterName
        {
            get { return Parent.Name; }
            // Setting this renames the parent source, so it changes the transmitter name seen by
            // every channel of that source.
            set { Parent.Name = value; }
        }

        /// <summary>
        /// The Dante transmitter channel this channel is paired with: the channel's name, which the status manager
        /// matches with the transmitter's label.
        /// </summary>
        public string DanteChannelName
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// The block id of the channel: its index in the source.
        /// </summary>
        public string Id => Index.ToString(System.Globalization.CultureInfo.InvariantCulture);

        #endregion

        #region Constructors

        public SourceChannel(SourceEntity parent, int index)
        {
            Parent = parent;
            Index = index;
            // Registers with the status manager first; DisposeComponent unregisters.
            ChannelsStatusesManager.Istance.AddChannel(this);

            m_associatedAmplifiersId = new ThreadSafeObservableCollection<Guid>();
            AssociatedSignalSourceIndex = -1;
            m_matchedAmpliIdsDanteOuts = new ThreadSafeDictionary<Guid, IDanteRoute>();
            var audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            // Removing before adding keeps exactly one subscription per handler for this instance
            // even if it is added again.
            audioSystem.EntityRemoved -= audioSystem_EntityRemoved;
            audioSystem.EntityRemoved += audioSystem_EntityRemoved;
            audioSystem.EntityAdded -= audioSystem_EntityAdded;
            audioSystem.EntityAdded += audioSystem_EntityAdded;
        }

        #endregion
        #region Eventhandlers

        private void audioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
        {

        }

        private void audioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            removeLink(e.Entity.Id);
        }

        #endregion
        #region Methods

        private IEnumerable<IProvideDanteOuts> getLinkedAmplifiers()
        {
            // Keeps only linked entities whose model supports Dante routing, and of those only the
            // ones that provide Dante outputs; any other linked id yields nothing.
            return IoC.Get<IAudioPluginHost>().AudioSystem.Entities.Where(p=>m_associatedAmplifiersId.Contains(p.Id)).
                Where(e => e.Model is ISupportDanteRoute).OfType<IProvideDanteOuts>();
        }

        /// <summary>
        /// All-or-nothing: takes the first disabled output of each linked amplifier, and if any
        /// amplifier has none the result is false. With no linked amplifiers it returns true and an
        /// empty map.
        /// </summary>
        private bool canShare(out Dictionary<Guid, IDanteRoute> danteRoutes)
        {
            danteRoutes = new Dictionary<Guid, IDanteRoute>();

            var linkedAmplis = getLinkedAmplifiers();
            foreach (var linkedAmpli in linkedAmplis)
            {
                var freeDspTap = linkedAmpli.DanteOuts.FirstOrDefault(dout => dout.DspTap.EditableState == DspTapType.DspInputToOutDisabled);
                if (freeDspTap == null)
                    return false;

                danteRoutes.Add(linkedAmpli.Id, freeDspTap);
            }
            return true;
        }
        private void manageShare(IDictionary<Guid, IDanteRoute> danteRoutes)
        {
            using (var token = m_matchedAmpliIdsDanteOuts.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (m_sharing)
                {
                    foreach (var danteRoute in danteRoutes)
                    {
                        // Taking an output routes the direct Dante input to it at gain 0, fed from
                        // AssociatedSignalSourceIndex, so that index must be set before sharing is
                        // turned on.
                        danteRoute.Value.DspTap.EditableState = DspTapType.DirectDanteInput06ToOut;
                        danteRoute.Value.Gain.EditableState = 0;
                        danteRoute.Value.Channel.EditableState = AssociatedSignalSourceIndex;
                        m_matchedAmpliIdsDanteOuts.Add(danteRoute.Key, danteRoute.Value);
                    }
                }
                else
                {
                    // Iterates a copy because entries are removed from the map; the amplifiers
                    // stay linked, only their shared outputs are set back to disabled.
                    foreach (var link in m_matchedAmpliIdsDanteOuts.ToList())
                    {
                        link.Value.DspTap.EditableState = DspTapType.DspInputToOutDisabled;
                        m_matchedAmpliIdsDanteOuts.Remove(link.Key);
                    }
                }
            }
        }

        private static bool TryValidateChannelName(SourceEntity parent, string nameToCheck, out string name)
        {
            name = nameToCheck;

            if (string.IsNullOrWhiteSpace(name))
                return false;
            // Truncation works on the UTF-8 bytes, so a multibyte character cut at the 32-byte
            // limit is decoded with the encoder's replacement character.
            var bytes = Encoding.UTF8.GetBytes(name);
            var length = Math.Min(bytes.Length, MAX_LABEL_SIZE);
            // cut label if it exceeds maximum size
            name = Encoding.UTF8.GetString(bytes, 0, length);

            name = m_channelLabelValidation.Replace(name, "_");
            // check that there are no duplicate names
            foreach (var channel in parent.Channels)
            {
                if (string.Equals(channel.Name, name, StringComparison.CurrentCultureIgnoreCase))
                    return false;
            }
            return true;
        }
        #endregion
        #region Overridesx

        protected override void DisposeComponent(IComponent component)
        {
            // Undoes the registration and subscriptions made in the constructor before the base
            // disposal.
            ChannelsStatusesManager.Istance.RemoveChannel(this);
            var audioSystem = IoC.Get<IAudioPluginHost>().AudioSystem;
            audioSystem.EntityRemoved -= audioSystem_EntityRemoved;
            audioSystem.EntityAdded -= audioSystem_EntityAdded;
            base.DisposeComponent(component);
        }

        protected override string GetContainerName()
        {
            return Name;
        }

        protected override IComponentContainer GetParent()
        {
            return Parent;
        }

        public string GetBlockPath() => GetContainerPath();

        /// <summary>
        /// A channel is the outermost block of its source.
        /// </summary>
        public IBlock GetMainParentBlock() => this;

        /// <summary>
        /// A source has no device behind it, so its channels send no command.
        /// </summary>
        public void InvokeCommand(Command command)
        {
            throw new NotSupportedException();
        }

        public bool InvokeCommandSynchronous(Command command, out Operation operation, int timeout = 10000)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Transitions: the same status is ignored; Update never falls back to Undefined; once
        /// Stabilized, any new status becomes Update instead, e.g. Stabilized then Undefined gives
        /// Update. Any other change is applied as given.
        /// </summary>
        public void UpdateStatus(SourceChannelStatus newStatus)
        {
            if (m_status == newStatus)
                return;
            if (m_status == SourceChannelStatus.Update && newStatus == SourceChannelStatus.Undefined)
                return;
            if (m_status == SourceChannelStatus.Stabilized)
            {
                Status = SourceChannelStatus.Update;
                return;
            }
            Status = newStatus;
        }
        /// <summary>
        /// The old links are removed one by one so that each amplifier's shared output is set back
        /// to disabled before the new list is added.
        /// </summary>
        public void UpdateLinkedAmplifiers(IList<Guid> newAmplifiers)
        {
            // remove correlations to previously associated amplifiers
            foreach (var linkedAmpliId in m_associatedAmplifiersId.ToList())
                removeLink(linkedAmpliId);

            //add link to newly selected amplifiers
            m_associatedAmplifiersId.AddRange(newAmplifiers);

            // Outputs are only taken again when every new amplifier has a free one; otherwise the
            // flag stays on with no output assigned.
            if(m_sharing)
                if(canShare(out var danteRoutes))
                    manageShare(danteRoutes);
        }
        
        /// <summary>
        /// The amplifier is unlinked even when no output was taken on it; only a matched one has
        /// its output disabled and its entry removed.
        /// </summary>
        private void removeLink(Guid ampliGuid)
        {
            m_associatedAmplifiersId.Remove(ampliGuid);
            using (var token = m_matchedAmpliIdsDanteOuts.Lock.CreateWriteToken())
            {
                token.Acquire();
                if (!m_matchedAmpliIdsDanteOuts.ContainsKey(ampliGuid))
                    return;
                m_matchedAmpliIdsDanteOuts[ampliGuid].DspTap.EditableState = DspTapType.DspInputToOutDisabled;
                m_matchedAmpliIdsDanteOuts.Remove(ampliGuid);
            }
        }

        private void addLink(Guid ampliGuid)
        {
            if (m_associatedAmplifiersId.Contains(ampliGuid))
                return;
            m_associatedAmplifiersId.Remove(ampliGuid);
            using (var token = m_matchedAmpliIdsDanteOuts.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                m_matchedAmpliIdsDanteOuts[ampliGuid].DspTap.EditableState = DspTapType.DspInputToOutDisabled;
                m_matchedAmpliIdsDanteOuts.Remove(ampliGuid);
            }
        }
        #endregion
        #region Serialization
        /// <summary>
        /// Order matters: the name goes through the validating setter, and links and the signal
        /// source index are restored before Sharing so that its setter finds the right amplifiers
        /// and feeds the right input.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Default)
        {
            base.SetStatus(status, operation);
            Name = (string)status.Registry[NAME_REGISTRY_KEY];
            Index = (int)status.Registry[INDEX_REGISTRY_KEY];
            if (status.Registry.ContainsKey(ASSOCIATED_AMPLIFIERS_GUID_REGISTRY_KEY))
            {
                m_associatedAmplifiersId.Clear();
                m_associatedAmplifiersId.AddRange((List<Guid>)status.Registry[ASSOCIATED_AMPLIFIERS_GUID_REGISTRY_KEY]);
            }
            if (status.Registry.ContainsKey(ASSOCIATED_SIGNAL_SOURCE_INDEX_REGISTRY_KEY))
                AssociatedSignalSourceIndex = (int)status.Registry[ASSOCIATED_SIGNAL_SOURCE_INDEX_REGISTRY_KEY];
            if (status.Registry.ContainsKey(SHARING_REGISTRY_KEY))
                Sharing = (bool)status.Registry[SHARING_REGISTRY_KEY];
            if (status.Registry.ContainsKey(SHARING_DEVICE_REGISTRY_KEY))
            {
                // Entries are dropped here without touching the outputs, and the saved ones are
                // then matched again through rematch.
                m_matchedAmpliIdsDanteOuts.Clear();
                m_restoredPreviousLinkedDanteOuts = (Dictionary<Guid, int>) status.Registry[SHARING_DEVICE_REGISTRY_KEY];
                foreach (var linkedAmpli in getLinkedAmplifiers())
                    rematch(linkedAmpli);
            }
        }

        /// <summary>
        /// Amplifiers that already have a route, or had none saved, are left alone.
        /// </summary>
        private void rematch(IProvideDanteOuts amplifier)
        {
            using (var token = m_matchedAmpliIdsDanteOuts.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                if (m_matchedAmpliIdsDanteOuts.ContainsKey(amplifier.Id) || !m_restoredPreviousLinkedDanteOuts.ContainsKey(amplifier.Id))
                    return;
                m_matchedAmpliIdsDanteOuts.Add(amplifier.Id,
                    amplifier.DanteOuts.ElementAt(m_restoredPreviousLinkedDanteOuts[amplifier.Id]));
            }
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Default)
        {
            var status = base.GetStatus(operation);
            status.Registry.Add(NAME_REGISTRY_KEY, Name);
            status.Registry.Add(INDEX_REGISTRY_KEY, Index);
            status.Registry.Add(ASSOCIATED_AMPLIFIERS_GUID_REGISTRY_KEY, m_associatedAmplifiersId.ToList());
            status.Registry.Add(ASSOCIATED_SIGNAL_SOURCE_INDEX_REGISTRY_KEY, AssociatedSignalSourceIndex);
            status.Registry.Add(SHARING_REGISTRY_KEY, Sharing);
            // Each taken output is saved as its amplifier id mapped to the output's GlobalIndex;
            // SetStatus reads this map back under the same key.
            status.Registry.Add(SHARING_DEVICE_REGISTRY_KEY, m_matchedAmpliIdsDanteOuts.ToDictionary(k => k.Key, v => v.Value.GlobalIndex));
            return status;
        }
        #endregion
    }
}
