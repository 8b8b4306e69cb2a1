/*
 * Lists an audio system's advanced groups sorted by name and shows the members of the selected
 * group, ordered by amplifier name and then index. OnDataContextChanged attaches to the
 * GroupOverviewFeature's target, seeds AdvancedGroups from its entities and follows EntityAdded
 * and EntityRemoved. Selection changes rebuild CurrentGroupMembers and track the selected group's
 * Members collection. Each change runs at once on the control's UI thread; from any other thread
 * it is queued with BeginInvoke at Background priority, so it may apply after the handler returns.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Input;
using DalroVio.Audio.Features.GroupOverview.Comparers;
using DalroVio.Audio.Models;
using DalroVio.Audio.Models.Groups;
using DalroVio.Entities;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.Windows.Grouping;
using System.Windows.Threading;
using BasicEntity = DalroVio.Entities.Entity;

namespace DalroVio.Audio.Features.GroupOverview
{
    /// <summary>
    /// Interaction logic for GroupsOverviewControl.xaml
    /// </summary>
    [Guid("CF155674-7E6A-40B6-B03A-8F956A5B9285")]
    public partial class GroupsOverviewControl : UserControl
    {
        /// <summary>
        /// Holds the AdvancedGroup entities of the current target and is changed only by the
        /// dispatched actions below.
        /// </summary>
        public static readonly DependencyProperty AdvancedGroupsProperty = DependencyProperty.Register("AdvancedGroups", typeof(ObservableCollection<AdvancedGroup>), typeof(GroupsOverviewControl));

        public ObservableCollection<AdvancedGroup> AdvancedGroups
        {
            get { return ((ObservableCollection<AdvancedGroup>)base.GetValue(AdvancedGroupsProperty)); }
            set { base.SetValue(AdvancedGroupsProperty, value); }
        }


        /// <summary>
        /// Holds the members of the selected group in ChannelComparer order. It is cleared when the
        /// data context changes or when the selected group is removed.
        /// </summary>
        public static DependencyProperty CurrentGroupMembersProperty = DependencyProperty.Register("CurrentGroupMembers",
            typeof(ObservableCollection<IGroupable>), typeof(GroupsOverviewControl));

        public ObservableCollection<IGroupable> CurrentGroupMembers
        {
            get { return ((ObservableCollection<IGroupable>) base.GetValue(CurrentGroupMembersProperty)); }
            set { base.SetValue(CurrentGroupMembersProperty, value); }
        }

        public GroupsOverviewControl()
        {
            InitializeComponent();

            // The registrations give no default value, so each instance creates its own
            // collections here before any handler uses them.
            CurrentGroupMembers = new ObservableCollection<IGroupable>();
            AdvancedGroups = new ObservableCollection<AdvancedGroup>();
            AdvancedGroups.CollectionChanged += OnAdvancedGroupsCollectionChanged;

            this.DataContextChanged += OnDataContextChanged;
        }

        void OnAdvancedGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This runs after every add, remove or clear. Whenever exactly one group is left, such
            // as the first group after seeding or the survivor of two after a removal, that group
            // is selected.
            if (AdvancedGroups.Count == 1)
            {
                groupsOverviewControl.SelectedValue = groupsOverviewControl.Items[0];
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            GroupOverviewFeature old = e.OldValue as GroupOverviewFeature;
            GroupOverviewFeature current = e.NewValue as GroupOverviewFeature;

            // Handlers come off the previous target first, so its later events no longer reach
            // this control.
            if (old != null)
            {
                old.Target.EntityAdded -= OnEntityAdded;
                old.Target.EntityRemoved -= OnEntityRemoved;
            }

            // Both collections are cleared even when the new context is not a
            // GroupOverviewFeature, which leaves the control empty.
            AdvancedGroups.Clear();
            CurrentGroupMembers.Clear();

            if (current == null)
            {
                return;
            }
            
            current.Target.EntityAdded += OnEntityAdded;
            current.Target.EntityRemoved += OnEntityRemoved;

            // Existing groups are seeded through the same path as added ones. Removing the handler
            // before adding it keeps a group from getting it twice.
            foreach (AdvancedGroup group in current.Target.Entities.OfType<AdvancedGroup>())
            {
                group.PropertyChanged -= advancedGroup_PropertyChanged;
                group.PropertyChanged += advancedGroup_PropertyChanged;
                OnEntityAdded(group);
            }
        }

        /// <summary>
        /// Only AdvancedGroup entities are used; other entity types added to the target are
        /// ignored.
        /// </summary>
        private void OnEntityAdded(object sender, EntityAddedEventArgs ea)
        {
            AdvancedGroup group = ea.Entity as AdvancedGroup;
            if (group != null)
            {
                group.PropertyChanged -= advancedGroup_PropertyChanged;
                group.PropertyChanged += advancedGroup_PropertyChanged;
                OnEntityAdded(group);
            }
        }

        private void advancedGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On a rename the sort description is removed and added again, so the list re-sorts by
            // the new Name.
            if (e.PropertyName == nameof(BasicEntity.Name))
            {
                Action action;
                action = () =>
                {
                    groupsOverviewControl.Items.SortDescriptions.Clear();
                    groupsOverviewControl.Items.SortDescriptions.Add(new SortDescription(nameof(BasicEntity.Name), ListSortDirection.Ascending));
                };

                if (Dispatcher.Thread == Thread.CurrentThread)
                {
                    action();
                }
                else
                {
                    Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
                }
            }
        }

        /// <summary>
        /// Adds the group and reapplies the Name sort. Both callers hook PropertyChanged before
        /// calling this.
        /// </summary>
        private void OnEntityAdded(AdvancedGroup advancedGroup)
        {
            Action action;
            action = () =>
            {
                
                AdvancedGroups.Add(advancedGroup);
                groupsOverviewControl.Items.SortDescriptions.Clear();
                groupsOverviewControl.Items.SortDescriptions.Add(new SortDescription(nameof(BasicEntity.Name), ListSortDirection.Ascending));

            };

            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// The cast happens inside the action, so a non-group entity makes it return without any
        /// change. Both handlers are removed, and if the removed group is selected,
        /// CurrentGroupMembers is cleared before the group leaves AdvancedGroups.
        /// </summary>
        private void OnEntityRemoved(object sender, EntityRemovedEventArgs ea)
        {

            Action action;
            action = () =>
            {
                AdvancedGroup advancedGroup = ea.Entity as AdvancedGroup;
                if (advancedGroup == null)
                {
                    return;
                }
                advancedGroup.PropertyChanged -= advancedGroup_PropertyChanged;
                advancedGroup.Members.CollectionChanged -= OnMembersCollectionChanged;

                if (groupsOverviewControl.SelectedItem == advancedGroup)
                {
                    CurrentGroupMembers.Clear();
                }

                AdvancedGroups.Remove(advancedGroup);

            };

            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// The Members handler moves from the deselected groups to the new selection, and
        /// CurrentGroupMembers is rebuilt with AddSorted. If nothing is selected, the previous
        /// members stay.
        /// </summary>
        private void OnGroupsOverviewControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (object item in e.RemovedItems)
            {
                AdvancedGroup group = item as AdvancedGroup;
                if (group != null)
                {
                    group.Members.CollectionChanged -= OnMembersCollectionChanged;
                }
            }

            AdvancedGroup selectedNcaGroup = groupsOverviewControl.SelectedItem as AdvancedGroup;

            if (selectedNcaGroup != null)
            {
                selectedNcaGroup.Members.CollectionChanged += OnMembersCollectionChanged;

                CurrentGroupMembers.Clear();

                foreach (IGroupable member in selectedNcaGroup.Members)
                {
                    CurrentGroupMembers.AddSorted(member, ChannelComparer.Default);
                }


            }
            // Marking the event handled keeps the bubbling SelectionChanged from reaching later
            // handlers on the route.
            e.Handled = true;
        }

        /// <summary>
        /// Mirrors the selected group's Members into CurrentGroupMembers. Add hooks and inserts
        /// each item in comparer order, Remove unhooks and removes it, Reset clears the list, and
        /// Replace and Move make no change.
        /// </summary>
        private void OnMembersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action = () =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (object o in e.NewItems)
                        {
                            INotifyPropertyChanged item = o as INotifyPropertyChanged;
                            if (item != null)
                            {
                                item.PropertyChanged += channel_PropertyChanged;
                            }

                            CurrentGroupMembers.AddSorted(o, ChannelComparer.Default);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (object o in e.OldItems)
                        {
                            INotifyPropertyChanged item = o as INotifyPropertyChanged;
                            if (item != null)
                            {
                                item.PropertyChanged -= channel_PropertyChanged;
                            }

                            CurrentGroupMembers.Remove((IGroupable) o);
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        CurrentGroupMembers.Clear();
                        break;
                }
            };

            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
            }

        }

        /// <summary>
        /// When a member's AmplifierName changes, it is removed and put back with AddSorted so it
        /// moves to its new place. A member that was not found is not added back. Any exception
        /// raised while the action runs or is queued here is caught and ignored.
        /// </summary>
        private void channel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AmplifierName")
            {
                try
                {
                    Action action = () =>
                    {
                        if (CurrentGroupMembers.Remove((IGroupable)sender))
                            CurrentGroupMembers.AddSorted(sender, ChannelComparer.Default);
                    };

                    if (Dispatcher.Thread == Thread.CurrentThread)
                    {
                        action();
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        private void ScrollViewer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is an int, so the division truncates. One notch of 120 scrolls 40 units,
            // upward for a positive delta, and setting Handled keeps later handlers from scrolling
            // again.
            verticalScrollViewer.ScrollToVerticalOffset(verticalScrollViewer.VerticalOffset - e.Delta / 3);
            e.Handled = true;
        }
    }
}
