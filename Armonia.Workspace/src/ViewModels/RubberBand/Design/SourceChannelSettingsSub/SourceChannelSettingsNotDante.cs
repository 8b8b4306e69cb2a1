/*
 * Lets the user link a source channel that is not on Dante to amplifiers in the workspace, and
 * then to one matching input source on them. On activation, and on each change of the selected
 * channel, the amplifier list is rebuilt from the workspace's amplifier items, keeping only those
 * that offer sources of the channel's format (analog or AES3) that are still free. While active,
 * the view model follows the workspace amplifier collection: removed amplifiers are unlinked from
 * every source channel, and added ones are offered if they pass the same check. Picking amplifiers
 * writes their ids to the channel and narrows the input sources to those free on all of the picked
 * amplifiers.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.MVVM.Windows.Collections;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceChannelSettingsSub
{
    public class SourceChannelSettingsNotDante : SourceChannelSettingsBaseSub
    {
        #region properties

        public GenericSignalSource SeletedAmplifierChannel
        {
            get { return this.m_seletedAmplifierChannel; }
            set
            {
                if ((object)this.m_seletedAmplifierChannel == (object)value) return;
                this.m_seletedAmplifierChannel = value;
                this.NotifyOfPropertyChange(() => this.SeletedAmplifierChannel);
            }
        }

        public IEnumerable<GenericSignalSource> AmplifierChannels
        {
            get { return this.m_amplifierChannels; }
            set
            {
                if (object.Equals(this.m_amplifierChannels, value)) return;
                this.m_amplifierChannels = value;
                this.NotifyOfPropertyChange(() => this.AmplifierChannels);
            }
        }

        /// <summary>
        /// Read-only view over m_amplifiers; every change goes through the field.
        /// </summary>
        public ReadOnlyBindableCollection<SelectionAmplifierWrapper> Amplifiers { get; private set; }

        public BindableCollection<IEntity> SelectedAmplifiers { get; private set; }

        #endregion properties

        #region constructor

        public SourceChannelSettingsNotDante(SourceChannelSettings channelSetting, States.BaseWorkspaceState parent)
            : base(channelSetting, parent)
        {
            // The collection exposes a lock, which the workspace collection handler takes as a
            // writer before it edits the list.
            this.m_amplifiers = new DalroVio.Collections.Threading.ThreadSafeObservableCollection<SelectionAmplifierWrapper>();
            this.Amplifiers = m_amplifiers.AsReadOnlyBindable();
            this.AmplifierChannels = new List<GenericSignalSource>();
            // Starts enabled; SelectionChanged only turns it off while it restores the selection
            // flags.
            m_isActiveAmplifiersSelectedChanged = true;
            this.SelectedAmplifiers = new BindableCollection<IEntity>();
        }

        #endregion constructor

        #region overrrides

        protected override void OnActivate()
        {
            base.OnActivate();

            // Cleared first so that entries from an earlier activation never stay alongside the
            // rebuilt list.
            this.m_amplifiers.Clear();
            if (this.SelectedChannel != null) this.m_amplifiers.AddRange(this.getCurrentValidAmplifiers());
            this.attachEvents();
        }

        protected override void OnDeactivate(bool close)
        {
            // Unhooked before the list is cleared, so a workspace change can't refill it after
            // deactivation.
            detachEvents();
            this.m_amplifiers.Clear();
            base.OnDeactivate(close);
        }

        #endregion overrrides

        #region event handlers

        private void attachEvents()
        {
            // Removing the handler before adding it keeps a repeated activation from subscribing
            // twice.
            this.CurrentWorkspace.AmplifiersItems.CollectionChanged -= amplifiersItemsOnCollectionChanged;
            this.CurrentWorkspace.AmplifiersItems.CollectionChanged += amplifiersItemsOnCollectionChanged;
        }

        private void detachEvents()
        {
            this.CurrentWorkspace.AmplifiersItems.CollectionChanged -= amplifiersItemsOnCollectionChanged;
        }

        private void amplifiersItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The write token is held for the whole update, so removals and additions reach
            // m_amplifiers as one locked step.
            using (var writeToken = m_amplifiers.Lock.CreateWriteToken())
            {
                writeToken.Acquire();
                // Removals are handled even with no channel selected, because an amplifier that
                // leaves the workspace must drop out of every channel's links.
                if (e.OldItems != null)
                {
                    var remEntities = e.OldItems.OfType<ContentControl>().Select(cc => cc.Content).OfType<IEntity>().ToList();
                    var removedWrappers = this.findWrappers(remEntities).ToList();

                    this.m_amplifiers.RemoveRange(removedWrappers);
                    this.disconnectFromSourceChannels(remEntities);
                }

                // Additions need a selected channel, since isValidEntity checks against its format
                // and source index.
                if (this.SelectedChannel == null) return;

                if (e.NewItems != null)
                {
                    var entities = e.NewItems.OfType<ContentControl>().Select(cc => cc.Content).OfType<IEntity>();
                    // The used-source map is built once per event and shared by every added
                    // entity.
                    var usedAmplifiersChannel = this.getUsedAmplifiersChannel();
                    foreach (var entity in entities)
                    {
                        if (this.isValidEntity(entity, usedAmplifiersChannel))
                        {
                            this.m_amplifiers.Add(new SelectionAmplifierWrapper(this, entity));
                        }
                    }
                }
            }
        }

        #endregion event handlers

        #region private methods

        public void AmplifierSelectionChanged()
        {
            // Returns at once while SelectionChanged is setting IsSelected on the wrappers.
            if (!this.m_isActiveAmplifiersSelectedChanged) return;
            this.SelectedAmplifiers.Clear();
            var selectedAmplifier = this.m_amplifiers.Where(a => a.IsSelected).Select(a => a.Entity).ToList();
            // Only the ids of wrappers now marked selected are passed, so an amplifier that is
            // linked but missing from m_amplifiers is left out.
            this.SelectedChannel.UpdateLinkedAmplifiers(selectedAmplifier.Select(a => a.Id).ToList());
            this.SelectedAmplifiers.AddRange(selectedAmplifier);
            this.AmplifierChannels = this.getSelectionSignalSources();
            // A stored index is matched again against the new source list; if it is missing there,
            // or nothing is chosen, the index is reset to -1.
            if (this.SelectedChannel.AssociatedSignalSourceIndex >= 0)
            {
                this.SeletedAmplifierChannel = this.AmplifierChannels.FirstOrDefault(c => c.AbsoluteId == this.SelectedChannel.AssociatedSignalSourceIndex);
            }
            if (this.SeletedAmplifierChannel == null && this.SelectedChannel != null)
            {
                this.SelectedChannel.AssociatedSignalSourceIndex = -1;
            }
            // Sharing is turned off when zero or two amplifiers are linked, so it can stay on only
            // with exactly one.
            if (this.SelectedChannel.AssociatedAmplifiersId.Count == 0 || this.SelectedChannel.AssociatedAmplifiersId.Count == 2)
            {
                this.SelectedChannel.Sharing = false;
            }
        }

        /// <summary>
        /// Returns the input sources that can still be picked for the selected channel across the
        /// chosen amplifiers, and an empty list when none are chosen.
        /// </summary>
        private IEnumerable<GenericSignalSource> getSelectionSignalSources()
        {
            var seletedAmplifiers = this.m_amplifiers.Where(a => a.IsSelected).Select(a => a.Entity).ToList();
            if (seletedAmplifiers.Count == 0) return new List<GenericSignalSource>();
            // Analog is the default; AES3 is used only when the channel's root entity is in the
            // Aes3 format.
            var type = typeof(AnalogSignalSource);
            if (this.SelectedChannel.RootEntity.SourceFormat.EditableState == DalroVio.Entities.Enums.SourceFormat.Aes3)
            {
                type = typeof(AES3SignalSource);
            }
            int min = 0;
            var tmpArray = new List<GenericSignalSource>();
            foreach (var amplifier in seletedAmplifiers)
            {
                var tempChannels = this.getSignalSources(amplifier, type).ToList();
                // Keeps the source list of the amplifier with the fewest matching sources: with A
                // at 8 analog sources and B at 4, B's 4 are kept, so every AbsoluteId offered fits
                // the smaller amplifier.
                if (min == 0 || tempChannels.Count < min)
                {
                    min = tempChannels.Count;
                    tmpArray = tempChannels.Cast<GenericSignalSource>().ToList();
                }
            }

            // remove channels already used
            var unusedChannel = new List<GenericSignalSource>();
            var allChannel = this.getAllChannelConnectedToAmplifiers();
            foreach (var amplifierChannel in tmpArray)
            {
                var all = true;
                foreach (var channel in allChannel)
                {
                    // A source is taken when another channel uses the same AbsoluteId; the
                    // selected channel itself is skipped so its own choice stays available.
                    if (channel.AssociatedSignalSourceIndex == amplifierChannel.AbsoluteId && !channel.Equals(this.SelectedChannel))
                    {
                        // That use only counts if the other channel shares a chosen amplifier: a
                        // channel on amp C using index 2 doesn't block index 2 for amps A and B.
                        if (channel.AssociatedAmplifiersId.Any(guid => seletedAmplifiers.Select(s => s.Id).Contains(guid)))
                        {
                            all = false;
                            break;
                        }
                    }
                }

                if (all)
                {
                    unusedChannel.Add(amplifierChannel);
                }
            }
            return unusedChannel;
        }

        /// <summary>
        /// Lazily yields the amplifier's sources whose runtime type is exactly the given type, so
        /// subclasses don't match; the amplifier itself or its first child that provides input
        /// sources is used, and nothing is yielded if neither does.
        /// </summary>
        private IEnumerable<ISignalSource> getSignalSources(IEntity amplifier, System.Type type)
        {
            var provider = amplifier as IProvideInputSources ?? amplifier.FindChildren<IProvideInputSources>().FirstOrDefault();
            if (provider == null) yield break;
            foreach (var source in provider.Sources)
            {
                if (source.GetType() == type)
                    yield return source;
            }
        }

        public void OnAmplifierChannelSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null selection, such as when the source list is replaced, leaves the stored index
            // as it was.
            if (this.SeletedAmplifierChannel == null) return;
            this.SelectedChannel.AssociatedSignalSourceIndex = this.SeletedAmplifierChannel.AbsoluteId;
        }

        public void OnEnableSharingButtonClick(object sender, RoutedEventArgs e)
        {
            if (this.SelectedChannel == null) return;
            this.SelectedChannel.Sharing = !this.SelectedChannel.Sharing;
        }

        /// <summary>
        /// Lazy, so the workspace items are read when AddRange enumerates it.
        /// </summary>
        private IEnumerable<SelectionAmplifierWrapper> getCurrentValidAmplifiers()
        {
            var amplifiers = this.CurrentWorkspace.AmplifiersItems.Select(cc => cc.Content).OfType<IEntity>().ToList();
            var usedAmplifiersChannel = this.getUsedAmplifiersChannel();

            foreach (var amplifier in amplifiers)
            {
                if (this.isValidEntity(amplifier, usedAmplifiersChannel))
                {
                    yield return new SelectionAmplifierWrapper(this, amplifier);
                }
            }
        }

        /// <summary>
        /// Maps each amplifier id to the source indices of every channel linked to it: a channel on
        /// amps A and B with index 2 gives A:[2] and B:[2]. A linked channel with index -1 adds -1,
        /// and two channels with the same index add it twice.
        /// </summary>
        private Dictionary<Guid, List<int>> getUsedAmplifiersChannel()
        {
            var allSources = this.CurrentWorkspace.GetAllEntities().OfType<ISourceEntity>().ToList();
            var channels = allSources.SelectMany(source => source.Channels).Where(channel => channel.AssociatedAmplifiersId.Count > 0).ToDictionary(k => k, v => v.AssociatedAmplifiersId);
            var availableChannels = new Dictionary<Guid, List<int>>();

            foreach (var channelKey in channels.Keys)
            {
                foreach (var amplifierId in channelKey.AssociatedAmplifiersId)
                {
                    if (!availableChannels.ContainsKey(amplifierId))
                    {
                        availableChannels.Add(amplifierId, new List<int>());
                    }

                    availableChannels[amplifierId].Add(channelKey.AssociatedSignalSourceIndex);
                }
            }

            return availableChannels;
        }

        /// <summary>
        /// An entity qualifies when it or its first child provides sources of the channel's format,
        /// and it still has room or holds this channel's current index.
        /// </summary>
        private bool isValidEntity(IEntity entity, Dictionary<Guid, List<int>> usedAmplifiersChannel)
        {
            var source = entity as IProvideInputSources;
            if (source == null)
            {
                source = entity.FindChildren<IProvideInputSources>().FirstOrDefault();
                if (source == null) return false;
            }

            if (this.SelectedChannel.RootEntity.SourceFormat.EditableState == DalroVio.Entities.Enums.SourceFormat.Analog)
            {
                if (source.Sources.Any(s => s is AnalogSignalSource))
                {
                    // With 4 analog sources and used indices [0,1,2,3], the counts match and the
                    // amplifier is left out, unless this channel's index is one of them. Any other
                    // count, such as [0,1], keeps it.
                    return !usedAmplifiersChannel.ContainsKey(entity.Id) || usedAmplifiersChannel[entity.Id].Count != source.Sources.OfType<AnalogSignalSource>().Count() || usedAmplifiersChannel[entity.Id].Contains(this.SelectedChannel.AssociatedSignalSourceIndex);
                }
            }

            if (this.SelectedChannel.RootEntity.SourceFormat.EditableState == DalroVio.Entities.Enums.SourceFormat.Aes3)
            {
                if (source.Sources.Any(s => s is AES3SignalSource))
                {
                    return !usedAmplifiersChannel.ContainsKey(entity.Id) || usedAmplifiersChannel[entity.Id].Count != source.Sources.OfType<AES3SignalSource>().Count() || usedAmplifiersChannel[entity.Id].Contains(this.SelectedChannel.AssociatedSignalSourceIndex);
                }
            }

            // Reached when no provider matches the format, or the format is neither Analog nor
            // Aes3.
            return false;
        }

        public override void SelectionChanged(DalroVio.Entities.Interfaces.ISourceChannel newChannel)
        {
            base.SelectionChanged(newChannel);
            // With no channel selected, the list from the earlier channel is left in place.
            if (this.SelectedChannel == null) return;
            this.m_amplifiers.Clear();
            this.m_amplifiers.AddRange(this.getCurrentValidAmplifiers());
            // Clears the source choice before the selection is restored, so nothing from the
            // earlier channel is left.
            this.AmplifierChannels = Enumerable.Empty<GenericSignalSource>();
            this.SeletedAmplifierChannel = null;
            this.SelectedAmplifiers.Clear();
            if (this.SelectedChannel.AssociatedAmplifiersId == null || this.SelectedChannel.AssociatedAmplifiersId.Count == 0)
            {
                return;
            }

            // The flag stays off while IsSelected is set on each wrapper, so any
            // AmplifierSelectionChanged call in the loop returns at once and the rebuild runs
            // once, after the flag is on again.
            this.m_isActiveAmplifiersSelectedChanged = false;
            foreach (var amplifier in this.m_amplifiers)
            {
                if (this.SelectedChannel.AssociatedAmplifiersId.Contains(amplifier.Entity.Id))
                {
                    amplifier.IsSelected = true;
                    this.SelectedAmplifiers.Add(amplifier.Entity);
                }
            }
            this.m_isActiveAmplifiersSelectedChanged = true;
            this.AmplifierSelectionChanged();
            // The sources are worked out again here so the stored index is picked against the
            // final list.
            var amplifierChannelSource = this.getSelectionSignalSources();
            this.SeletedAmplifierChannel = amplifierChannelSource.FirstOrDefault(c => c.AbsoluteId == this.SelectedChannel.AssociatedSignalSourceIndex);
        }

        /// <summary>
        /// Lazy query over m_amplifiers; the caller copies it with ToList before RemoveRange
        /// changes the collection.
        /// </summary>
        private IEnumerable<SelectionAmplifierWrapper> findWrappers(IList<IEntity> entities)
        {
            return this.m_amplifiers.Where(a => entities.Contains(a.Entity));
        }

        /// <summary>
        /// Allows a new pick only while fewer than two amplifiers are selected, which caps a
        /// channel at two.
        /// </summary>
        public bool CanBeSelectedAmplifier()
        {
            var selected = this.m_amplifiers.Where(a => a.IsSelected).ToList();
            return selected.Count < 2;
        }

        /// <summary>
        /// Channels with no linked amplifier are left out; the list is copied so callers can change
        /// the channels while iterating.
        /// </summary>
        private List<ISourceChannel> getAllChannelConnectedToAmplifiers()
        {
            var allSources = this.CurrentWorkspace.GetAllEntities().OfType<ISourceEntity>();
            var allChannel = allSources.SelectMany(source => source.Channels).Where(channel => channel.AssociatedAmplifiersId.Count > 0);
            return allChannel.ToList();
        }

        private void disconnectFromSourceChannels(IEnumerable<IEntity> amplifiersRemoved)
        {
            var allChannel = this.getAllChannelConnectedToAmplifiers();
            var guids = amplifiersRemoved.Select(a => a.Id).ToList();
            foreach (var channel in allChannel)
            {
                // Unlinks the removed ids from every linked channel; a channel with no links left
                // gets its source index reset to -1.
                channel.AssociatedAmplifiersId.RemoveRange(guids);
                if (channel.AssociatedAmplifiersId.Count == 0) channel.AssociatedSignalSourceIndex = -1;
            }
        }

        #endregion private methods

        #region fields

        private readonly DalroVio.Collections.Threading.ThreadSafeObservableCollection<SelectionAmplifierWrapper> m_amplifiers;

        private GenericSignalSource m_seletedAmplifierChannel;

        private IEnumerable<GenericSignalSource> m_amplifierChannels;

        private bool m_isActiveAmplifiersSelectedChanged;

        #endregion fields
    }
}
