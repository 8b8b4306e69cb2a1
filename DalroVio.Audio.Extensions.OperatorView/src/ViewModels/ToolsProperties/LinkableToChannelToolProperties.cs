/*
 * Keeps a channel picker in step with the selected tools that can be linked to a channel. The
 * offered channels are the members of each tool's assigned group. Setup takes a snapshot of the
 * selection and listens to each tool's assigned group and to that group's member list. It also
 * listens to each listed channel's amplifier name. The constructor listens for groups being added
 * to or removed from the audio system. Any of these changes rebuilds or reorders the channel list
 * through RefreshChannels.
 */
using DalroVio.Audio.Windows;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DalroVio.Audio.Common;
using Caliburn.Micro;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Entities.Windows;
using System.Linq;
using System.Collections.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Audio.Extensions.OperatorView.Views.Marker;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Extensions.OperatorView.ViewModels.ToolsProperties
{
    [Export]
    public class LinkableToChannelToolProperties : GenericToolProperties, IConfigure<IAmLinkableToChannel>
    {
        private ObservableCollection<IGroupOverview> m_channels;
        private readonly IAudioPluginHost m_host;
        private IGroupOverview m_selectedChannel;
        public IEnumerable<IAmAssegnable> AssegnableTool { get; set; }

        /// <summary>
        /// True only when there are channels to offer and every assignable tool reports the same
        /// assigned group.
        /// </summary>
        public bool CanAssignChannel => Channels != null && Channels.Any() && AssegnableTool.Select(s => s.AssignedGroup).AllTheSame();

        /// <summary>
        /// Re-evaluated on each read, so it always reflects the current SelectedTools.
        /// </summary>
        public IEnumerable<IAmLinkableToChannel> LinkableToChannel => SelectedTools.OfType<IAmLinkableToChannel>();

        public ObservableCollection<IGroupOverview> Channels { get => m_channels; set { m_channels = value; NotifyOfPropertyChange(() => Channels); } }

        public IGroupOverview SelectedChannel { get => m_selectedChannel; set { m_selectedChannel = value; NotifyOfPropertyChange(() => SelectedChannel); } }

        /// <summary>
        /// Groups whose member collection currently has MembersOnCollectionChanged attached, kept
        /// so the handler can be detached again.
        /// </summary>
        private readonly List<IAdvancedGroup> m_subscribedGroups = new List<IAdvancedGroup>();

        [ImportingConstructor]
        public LinkableToChannelToolProperties(IAudioPluginHost host)
        {
            m_host = host;

            m_host.AudioSystem.EntityAdded += AudioSystem_EntityAdded;
            m_host.AudioSystem.EntityRemoved += AudioSystem_EntityRemoved;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a change of assigned group matters: the group subscriptions must move before
            // the channel list is rebuilt from the new groups.
            if (propertyChangedEventArgs.PropertyName != nameof(IAmAssegnable.AssignedGroup))
                return;

            refreshGroupSubscriptions();
            RefreshChannels();
        }

        private void MembersOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            RefreshChannels();
        }

        private void ChannelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != nameof(IGroupable.AmplifierName))
                return;

            // Reorders by replacing the whole collection; the items are the same objects, so their
            // handlers stay attached.
            Channels = new ObservableCollection<IGroupOverview>(Channels.OrderBy(o => o.AmplifierName));
        }

        private void AudioSystem_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (e.Entity is IAdvancedGroup)
                RefreshChannels();
        }

        private void AudioSystem_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (e.Entity is IAdvancedGroup)
                RefreshChannels();
        }

        private void RefreshChannels()
        {
            if (Channels != null)
            {
                // Detach first so channels dropped from the list stop triggering reorders.
                Channels.ForEach(f => f.PropertyChanged -= ChannelOnPropertyChanged);
                Execute.OnUIThread(() => Channels.Clear());
            }

            // The list is rebuilt only when every tool has a group; otherwise the old collection
            // is emptied and not replaced.
            if(AssegnableTool != null && AssegnableTool.All(a => a.AssignedGroup != null))
            {
                // Members are sorted within each group and duplicates removed afterwards, so two
                // tools sharing a group with channels B and A yield A, B, A, B and then A, B.
                var channels =
                    AssegnableTool.SelectMany(
                            sm =>
                                sm.AssignedGroup.Members.OfType<IGroupOverview>()
                                    .OrderBy(o => o.AmplifierName))
                        .Distinct()
                        .ToList();

                Channels = new ObservableCollection<IGroupOverview>(channels);
                Channels.ForEach(f => f.PropertyChanged += ChannelOnPropertyChanged);

                var linkableToChannels = LinkableToChannel.ToList();
                // A channel is preselected only when all linkable tools share the same assigned
                // channel.
                bool sameChannel = linkableToChannels.Any() && linkableToChannels.Select(s => s.AssignedChannel).AllTheSame();

                SelectedChannel = sameChannel ? linkableToChannels[0].AssignedChannel : null;
            }

            // Raised on every refresh because the command's availability depends on Channels.
            NotifyOfPropertyChange(() => CanAssignChannel);
        }

        private void refreshGroupSubscriptions()
        {
            foreach (IAdvancedGroup group in m_subscribedGroups)
            {
                group.Members.CollectionChanged -= MembersOnCollectionChanged;
            }

            m_subscribedGroups.Clear();

            if (AssegnableTool == null)
                return;

            foreach (var assegnableTool in AssegnableTool)
            {
                var group = assegnableTool.AssignedGroup;

                // Contains prevents attaching twice when several tools share one group, which
                // would refresh the channels twice per member change.
                if (group != null &&
                    !m_subscribedGroups.Contains(group))
                {
                    group.Members.CollectionChanged += MembersOnCollectionChanged;
                    m_subscribedGroups.Add(group);
                }
            }
        }

        public void AssignChannel()
        {
            if (SelectedChannel == null)
                return;

            // Applies the one selected channel to every linkable tool in the selection.
            LinkableToChannel.ForEach(f => f.AssignChannel(SelectedChannel));
        }

        public override void Setup()
        {
            bool sameChannel = LinkableToChannel.Select(s => s.AssignedChannel).AllTheSame();
            SelectedChannel = sameChannel ? LinkableToChannel.First().AssignedChannel : null;

            if(AssegnableTool != null)
            {
                // Handlers are removed from the previous snapshot before it is replaced, so tools
                // no longer selected stop driving refreshes.
                AssegnableTool.ForEach(f => f.PropertyChanged -= OnPropertyChanged);
            }

            // ToList freezes the snapshot, so the handlers attached next and later detached belong
            // to the same objects.
            AssegnableTool = LinkableToChannel.Select(s => s.AssegnableTool).ToList();

            AssegnableTool.ForEach(f => f.PropertyChanged += OnPropertyChanged);

            // Must run after AssegnableTool is replaced, since it reads the new snapshot, and
            // before RefreshChannels so member changes are already tracked.
            refreshGroupSubscriptions();

            RefreshChannels();

        }
    }
}
