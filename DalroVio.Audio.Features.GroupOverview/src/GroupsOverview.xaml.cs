/*
 * Lists the advanced groups of the audio system targeted by the data context's feature, sorted by
 * name, and shows the members of the selected group in a second list ordered by ChannelComparer.
 * Changing the data context detaches from the old target's EntityAdded and EntityRemoved events,
 * clears both lists and loads the groups of the new target. Selecting a group subscribes to its
 * member collection so later additions and removals update CurrentGroupMembers, and added members
 * are watched for amplifier name changes. When handlers run off the UI thread, their work is
 * queued on the Dispatcher at background priority.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Features.GroupOverview.Comparers;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.Groups;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Interaction logic for GroupsOverviewControl.xaml
    /// </summary>
    [Guid("CF155674-7E6A-40B6-B03A-8F956A5B9285")]
    public partial class GroupsOverviewControl
    {
        public static readonly DependencyProperty AdvancedGroupsProperty =
            DependencyProperty.Register("AdvancedGroups", typeof (ObservableCollection<AdvancedGroup>),
                                        typeof (GroupsOverviewControl));

        public static DependencyProperty CurrentGroupMembersProperty =
            DependencyProperty.Register("CurrentGroupMembers", typeof (ObservableCollection<IGroupable>),
                                        typeof (GroupsOverviewControl));

        /// <summary>
        /// Each instance creates its own two collections. The CollectionChanged handler is attached
        /// to the AdvancedGroups collection created here.
        /// </summary>
        public GroupsOverviewControl()
        {
            InitializeComponent();
            CurrentGroupMembers = new ObservableCollection<IGroupable>();
            AdvancedGroups = new ObservableCollection<AdvancedGroup>();

            AdvancedGroups.CollectionChanged += OnAdvancedGroupsCollectionChanged;
            DataContextChanged += OnDataContextChanged;
        }

        public ObservableCollection<AdvancedGroup> AdvancedGroups
        {
            get { return (ObservableCollection<AdvancedGroup>) GetValue(AdvancedGroupsProperty); }
            set { SetValue(AdvancedGroupsProperty, value); }
        }

        public ObservableCollection<IGroupable> CurrentGroupMembers
        {
            get { return (ObservableCollection<IGroupable>) GetValue(CurrentGroupMembersProperty); }
            set { SetValue(CurrentGroupMembersProperty, value); }
        }

        private void OnAdvancedGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Selects the first item whenever the group count becomes exactly one, for example
            // after the first group is added, when Items[0] is that group.
            if (AdvancedGroups.Count == 1)
            {
                groupsOverviewControl.SelectedValue = groupsOverviewControl.Items[0];
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as GroupOverviewFeature;
            var newValue = e.NewValue as GroupOverviewFeature;

            if (oldValue != null)
            {
                oldValue.Target.EntityAdded -= OnEntityAdded;
                oldValue.Target.EntityRemoved -= OnEntityRemoved;
            }

            // Both lists are emptied before the new target is read, so groups of the previous
            // target do not remain. Clearing leaves the count at zero, which triggers no
            // auto-selection.
            AdvancedGroups.Clear();
            CurrentGroupMembers.Clear();
            
            if (newValue != null)
            {
                newValue.Target.EntityAdded += OnEntityAdded;
                newValue.Target.EntityRemoved += OnEntityRemoved;

                // Groups already present in the new target go through the same add-and-sort path
                // as later additions.
                foreach (var entity in newValue.Target.Entities)
                {
                    if (entity is AdvancedGroup)
                    {
                        OnEntityAdded((AdvancedGroup)entity);
                    }
                }
            }
        }

        private void OnEntityAdded(object sender, EntityAddedEventArgs ea)
        {
            // Only AdvancedGroup entities are tracked. The Name handler attached here re-sorts the
            // list when such a group is renamed.
            var advancedGroup = ea.Entity as AdvancedGroup;
            if (advancedGroup != null)
            {
                advancedGroup.PropertyChanged += advancedGroup_PropertyChanged;
                OnEntityAdded(advancedGroup);
            }
        }

        private void advancedGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Clearing and re-adding the Name sort description makes the items view sort again,
            // because a rename alone does not re-sort the view.
            if (e.PropertyName == "Name")
            {
                groupsOverviewControl.Items.SortDescriptions.Clear();
                groupsOverviewControl.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            }
        }
        private void OnEntityAdded(AdvancedGroup advancedGroup)
        {
            // Adding and re-sorting run together so the new group appears in name order. On the UI
            // thread they run at once; from another thread they are queued at background priority,
            // so the caller returns before the group is listed.
            Action action = () =>
                                  {
                                      AdvancedGroups.Add(advancedGroup);
                                      groupsOverviewControl.Items.SortDescriptions.Clear();
                                      groupsOverviewControl.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                                  };

            if (Dispatcher.Thread == Thread.CurrentThread)
                action();
            else
                Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void OnEntityRemoved(object sender, EntityRemovedEventArgs ea)
        {
            Action action = () =>
                                {
                                    // The removed group's handlers are detached first. If it is
                                    // the selected group, its members are cleared before it leaves
                                    // the list, so the member list does not keep showing a removed
                                    // group.
                                    var advancedGroup = ea.Entity as AdvancedGroup;
                                    if (advancedGroup != null)
                                    {
                                        advancedGroup.PropertyChanged -= advancedGroup_PropertyChanged;
                                        advancedGroup.Members.CollectionChanged -= OnMembersCollectionChanged;

                                        if (groupsOverviewControl.SelectedItem == advancedGroup)
                                        {
                                            CurrentGroupMembers.Clear();
                                        }

                                        AdvancedGroups.Remove(advancedGroup);
                                    }
                                };
            if (Dispatcher.Thread == Thread.CurrentThread)
                action();
            else
                Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void OnGroupsOverviewControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Member-change handlers on deselected groups are removed, so only the selected
            // group's collection updates CurrentGroupMembers.
            foreach (var removedItem in e.RemovedItems)
            {
                var advancedGroup = removedItem as AdvancedGroup;
                if (advancedGroup != null)
                {
                    advancedGroup.Members.CollectionChanged -= OnMembersCollectionChanged;
                }
            }
            if (groupsOverviewControl.SelectedItem != null)
            {
                var selectedGroup = groupsOverviewControl.SelectedItem as AdvancedGroup;
                if (selectedGroup != null)
                {
                    // The subscription is made before the rebuild. The list is then rebuilt from
                    // scratch by passing each member to AddSorted with ChannelComparer.Default.
                    selectedGroup.Members.CollectionChanged += OnMembersCollectionChanged;
                    CurrentGroupMembers.Clear();
                    foreach (var channel in selectedGroup.Members)
                    {
                        CurrentGroupMembers.AddSorted(channel, ChannelComparer.Default);
                    }
                }               
            }
           
                // Marking the routed SelectionChanged event handled stops it from bubbling to
                // ancestor elements.
                e.Handled = true;
        }

        private void OnMembersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
                                {
                                    // Add and Remove mirror the change into CurrentGroupMembers
                                    // and attach or detach the amplifier-name handler for each
                                    // channel. Reset clears the list, and other actions do
                                    // nothing.
                                    switch (e.Action)
                                    {
                                        case NotifyCollectionChangedAction.Add:
                                            foreach (var newChanne in e.NewItems)
                                            {
                                                var channel = newChanne as INotifyPropertyChanged;
                                                if (channel != null)
                                                    channel.PropertyChanged += channel_PropertyChanged;
                                                    // Every new item is added to the list, but only
                                                    // items implementing INotifyPropertyChanged are
                                                    // re-sorted after a rename.
                                                    CurrentGroupMembers.AddSorted(newChanne, ChannelComparer.Default);
                                                
                                            }
                                            break;
                                        case NotifyCollectionChangedAction.Remove:
                                            foreach (var removedItem in e.OldItems)
                                                {
                                                    var channel = removedItem as INotifyPropertyChanged;
                                                    if (channel != null)
                                                        channel.PropertyChanged -= channel_PropertyChanged;
                                                    // Removed items are cast to IGroupable, so members
                                                    // must implement it.
                                                    CurrentGroupMembers.Remove((IGroupable) removedItem);
                                                }
                                            break;
                                        case NotifyCollectionChangedAction.Reset:
                                            CurrentGroupMembers.Clear();
                                            break;
                                    }
                                };
            if(Dispatcher.Thread == Thread.CurrentThread)
                action();
            else
                Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void channel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An AmplifierName change can move a channel in ChannelComparer order, so the channel
            // is removed and re-inserted, but only if it was in the list. Any exception here is
            // swallowed, and the list keeps whatever state it reached.
            if(e.PropertyName == "AmplifierName")
            {
                try
                {
                    if (CurrentGroupMembers.Remove((IGroupable)sender))
                        CurrentGroupMembers.AddSorted(sender, ChannelComparer.Default);
                }
                catch (Exception)
                {
                }
            }
        }

        private void ScrollViewer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls by a third of the wheel delta, in the opposite direction, using integer
            // division. At offset 100, a Delta of 120 moves to 60 and a Delta of -120 moves to
            // 140. Marking the event handled keeps other elements from scrolling on the same wheel
            // event.
            verticalScrollViewer.ScrollToVerticalOffset(verticalScrollViewer.VerticalOffset - (e.Delta/3));
            e.Handled = true;
        }
    }

    /// <summary>
    /// Feature whose instance serves as the overview control's data context. Factory and Target
    /// hide the base members and cast them to GroupOverviewFeatureFactory and Windows.AudioSystem,
    /// so a base value of another type throws InvalidCastException on access.
    /// </summary>
    public class GroupOverviewFeature : Windows.Feature
    {
        public new GroupOverviewFeatureFactory Factory
        {
            get { return (GroupOverviewFeatureFactory)base.Factory; }
        }

        public new Windows.AudioSystem Target
        {
            get { return (Windows.AudioSystem)base.Target; }
        }

        public GroupOverviewFeature(GroupOverviewFeatureFactory factory)
            : base(factory)
        { }
    }
}
