/*
 * Shows the members of a BasicGroup that arrives as the DataContext, and opens a details view when
 * one is double-clicked. On each DataContext change the handler unhooks the old group's Members
 * collection, fills a fresh private list from the new group, subscribes to its changes and
 * publishes a read-only view of that list through the Members property. Later changes to the
 * group's collection are copied into the same private list, on the dispatcher thread when they are
 * raised elsewhere. A double-click anywhere inside the control is traced up to its ListViewItem to
 * find the entity to show.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Windows.Grouping;
using DalroVio.Entities.Grouping;
using DalroVio.Windows.Extensions;
using DalroVio.Extensions;
using Armonia.Common;

namespace DalroVio.Audio.Models.Groups
{
	public partial class BasicGroupDetailsControl : UserControl
	{

		#region Dependency Property Registration

		/// <summary>
		/// Only this control can set the value, through the key. The default is the Empty
		/// collection, so bindings see a list before any group is assigned.
		/// </summary>
		private static readonly DependencyPropertyKey MembersPropertyKey = DependencyProperty.RegisterReadOnly(
			"Members", typeof(SimpleReadOnlyObservableCollection<IGroupable>), typeof(BasicGroupDetailsControl), 
			new FrameworkPropertyMetadata(SimpleReadOnlyObservableCollection<IGroupable>.Empty));
		public static readonly DependencyProperty MembersProperty = MembersPropertyKey.DependencyProperty;
		public SimpleReadOnlyObservableCollection<IGroupable> Members
		{
			get { return (SimpleReadOnlyObservableCollection<IGroupable>)GetValue(MembersProperty); }
			private set { SetValue(MembersPropertyKey, value); }
		}

		#endregion //Dependency Property Registration

		/// <summary>
		/// Writable backing list that Members exposes read-only. It is replaced on each DataContext
		/// change, and a queued edit works on whichever list is current when it runs.
		/// </summary>
		private SimpleObservableCollection<IGroupable> m_Members = new SimpleObservableCollection<IGroupable>();

		public BasicGroupDetailsControl()
		{
            InitializeComponent();
            // Registered on the control itself, so double-clicks bubbling up from any descendant,
            // list rows included, reach the handler.
            AddHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(OnListViewItemDoubleClick));
            DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
        }

        /// <summary>
        /// Walks up from the clicked visual to its ListViewItem and shows details for the row's
        /// item. An Equalizer row is shown through its parent container. Any other container is
        /// swapped for what ParentOrDefault&lt;Amplifier&gt; returns, when that is not null.
        /// Handled is set only after a command runs, so clicks outside rows or on non-container
        /// items keep bubbling.
        /// </summary>
        private void OnListViewItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem item = DalroVio.Windows.VisualTreeHelper.FindParent<ListViewItem>((DependencyObject)e.OriginalSource, null, -1);
            if (item != null)
            {
                IComponentContainer componentContainer = item.Content as IComponentContainer;

                if (componentContainer is Equalizers.Equalizer)
                {
                    componentContainer = componentContainer.Parent;

                    if (componentContainer != null)
                    {
                        UICommands.ShowEntityDetails.Execute(componentContainer, Application.Current.MainWindow);
                        e.Handled = true;
                    }
                }
                else if (componentContainer != null)
                {
                    IComponentContainer owner = componentContainer.ParentOrDefault<Amplifier>();
                    if (owner != null)
                        componentContainer = owner;

                    UICommands.ShowEntityDetails.Execute(componentContainer, Application.Current.MainWindow);
                    e.Handled = true;
                }
            }
        }
		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			BasicGroup oldGroup = e.OldValue as BasicGroup;
			if (oldGroup != null)
			{
				// Unhooking first keeps changes to a replaced group from reaching the new list.
				oldGroup.Members.CollectionChanged -= OnMembersCollectionChanged;
			}

			BasicGroup newGroup = e.NewValue as BasicGroup;
			m_Members = new SimpleObservableCollection<IGroupable>();
			if (newGroup != null)
			{
				m_Members.AddRange(newGroup.Members);
				newGroup.Members.CollectionChanged += OnMembersCollectionChanged;
			}

			// Assigning a new view object changes the property value, which updates the bindings.
			this.Members = m_Members.AsReadOnlyObservable();
		}

		/// <summary>
		/// A Reset empties m_Members. Otherwise old items are removed before new ones are appended,
		/// so a replaced member ends up last.
		/// </summary>
		private void OnMembersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Action action = () =>
				{
					if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
					{
						m_Members.Clear();
					}
					else
					{
						if (e.OldItems != null)
						{
							foreach (IGroupable groupable in e.OldItems)
							{
								m_Members.Remove(groupable);
							}
						}
						if (e.NewItems != null)
						{
							foreach (IGroupable groupable in e.NewItems)
							{
								m_Members.Add(groupable);
							}
						}
					}
				};

			// The change event may be raised off the UI thread. In that case the edit is queued
			// with BeginInvoke and reads e after the event has returned. On the UI thread it runs
			// at once.
			if (System.Threading.Thread.CurrentThread != Dispatcher.Thread)
			{
				Dispatcher.BeginInvoke(action);
			}
			else
			{
				action();
			}
		}
    }
}
