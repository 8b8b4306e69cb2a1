/*
 * Groups elements inside a Disabler decorator by a string name so a whole group can be switched on
 * or off at once. Setting the attached GroupName looks up a Disabler with
 * VisualTreeHelper.FindParent, waiting for Loaded if the element is not loaded yet. It then moves
 * the element from its old group to its new one in Groups and stores the group in the read-only
 * attached Group property. The Disable and Enable routed commands, bound in the constructor, set
 * IsEnabled on one named group or on every group.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DalroVio.Windows;

namespace DalroVio.Controls.Decorators
{
	public class Disabler : System.Windows.Controls.Decorator
	{
		/// <summary>
		/// Routed commands handled by each Disabler instance. The parameter is an optional group
		/// name: null or empty targets every group.
		/// </summary>
		public static readonly System.Windows.Input.RoutedUICommand Disable;
		public static readonly System.Windows.Input.RoutedUICommand Enable;

		/// <summary>
		/// Write keys for the read-only properties. They stay private, so only this class can set
		/// Groups and Group.
		/// </summary>
		private static readonly System.Windows.DependencyPropertyKey GroupsPropertyKey;
		private static readonly System.Windows.DependencyPropertyKey GroupPropertyKey;
		public static readonly System.Windows.DependencyProperty GroupNameProperty;
		public static readonly System.Windows.DependencyProperty GroupsProperty;
		public static readonly System.Windows.DependencyProperty GroupProperty;

		[System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.UIElement))]
		public static string GetGroupName(System.Windows.UIElement element)
		{
			return (string)element.GetValue(GroupNameProperty);
		}
		public static void SetGroupName(System.Windows.UIElement element, string value)
		{
			element.SetValue(GroupNameProperty, value);
		}

		[System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.UIElement))]
		public static DisablerGroup GetGroup(System.Windows.UIElement element)
		{
			return (DisablerGroup)element.GetValue(GroupProperty);
		}
		/// <summary>
		/// Private because Group is derived from GroupName. It is set on attach and cleared to null
		/// on detach.
		/// </summary>
		private static void SetGroup(System.Windows.DependencyObject element, DisablerGroup value)
		{
			element.SetValue(GroupPropertyKey, value);
		}

		/// <summary>
		/// Property-changed callback for GroupName. An element that is not loaded yet may have no
		/// parent chain to search, so the regrouping is deferred to its first Loaded event.
		/// </summary>
		private static void OnGroupNamePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			System.Windows.RoutedEventHandler onGroupNameChanged;
			System.Windows.FrameworkElement fe = obj as System.Windows.FrameworkElement;
			string oldGroupName = e.OldValue as string;
			string newGroupName = e.NewValue as string;
			if (fe != null)
			{
				// The variable is declared and assigned first so the delegate can refer to itself
				// and unsubscribe. The handler then runs once per queued change.
				onGroupNameChanged = null;
				// The old and new names are captured now. If the name changes twice before Loaded,
				// both changes replay in order, for example null→"A" and then "A"→"B".
				onGroupNameChanged = delegate (object sender, System.Windows.RoutedEventArgs args)
				{
					System.Windows.FrameworkElement inner = (System.Windows.FrameworkElement)sender;
					inner.Loaded -= onGroupNameChanged;
					Disabler.OnGroupNamePropertyChanged(inner, oldGroupName, newGroupName);
				};
				if (!fe.IsLoaded)
				{
					fe.Loaded += onGroupNameChanged;
					return;
				}
			}
			// Reached when the element is already loaded, or is not a FrameworkElement and has no
			// Loaded event to wait for.
			OnGroupNamePropertyChanged((UIElement)obj, oldGroupName, newGroupName);

		}
		private static void OnGroupNamePropertyChanged(System.Windows.UIElement element, string oldGroupName, string newGroupName)
		{
			// If no Disabler is found, the change is dropped and is not retried later.
			var disabler = VisualTreeHelper.FindParent<Disabler>(element);
			if (disabler != null)
			{
				// Detach runs before attach, so moving from "A" to "B" leaves the element in only
				// "B". A null or empty name on either side means there is no group to leave or
				// join.
				if (!String.IsNullOrEmpty(oldGroupName))
				{
					disabler.DetachFromGroup(element, oldGroupName);
				}
				if (!String.IsNullOrEmpty(newGroupName))
				{
					disabler.AttachToGroup(element, newGroupName);
				}
			}
		}

		public DisablerGroupCollection Groups
		{
			get { return (DisablerGroupCollection)GetValue(GroupsProperty); }
			private set { SetValue(GroupsPropertyKey, value); }
		}

		public Disabler()
		{
			this.Groups = new DisablerGroupCollection();
			// The bindings sit on the decorator, so Disable and Enable only take effect when the
			// routed command reaches this Disabler.
			this.CommandBindings.Add(new CommandBinding(Disable, OnDisableExecuted));
			this.CommandBindings.Add(new CommandBinding(Enable, OnEnableExecuted));
		}
		private void OnDisableExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			// A parameter that is not a string gives null here and so acts on all groups.
			string groupName = e.Parameter as string;
			if (String.IsNullOrEmpty(groupName))
			{
				foreach (var group in this.Groups)
				{
					group.IsEnabled = false;
				}
				return;
			}
			// Names match with ordinal, case-sensitive string equality. An unknown name does
			// nothing.
			var disableGroup = this.Groups.FirstOrDefault(g => groupName.Equals(g.Name));
			if (disableGroup != null)
			{
				disableGroup.IsEnabled = false;
			}
		}
		private void OnEnableExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			string groupName = e.Parameter as string;
			if (String.IsNullOrEmpty(groupName))
			{
				foreach (var group in this.Groups)
				{
					group.IsEnabled = true;
				}
				return;
			}
			// Same lookup as in OnDisableExecuted, but it sets IsEnabled to true.
			var disableGroup = this.Groups.FirstOrDefault(g => groupName.Equals(g.Name));
			if (disableGroup != null)
			{
				disableGroup.IsEnabled = true;
			}
		}

		/// <summary>
		/// The collection returns the existing group for the name or creates one, and that group is
		/// exposed on the element.
		/// </summary>
		private void AttachToGroup(System.Windows.UIElement element, string groupName)
		{
			DisablerGroup group = this.Groups._Attach(element, groupName);
			SetGroup(element, group);
		}
		private void DetachFromGroup(System.Windows.UIElement element, string groupName)
		{
			this.Groups._Detach(element, groupName);
			SetGroup(element, null);
		}

		/// <summary>
		/// Keys are registered before their DependencyProperty is read from them. GroupName's
		/// metadata wires OnGroupNamePropertyChanged, so every set or clear of the attached
		/// property runs the regrouping.
		/// </summary>
		static Disabler()
		{
			GroupsPropertyKey = System.Windows.DependencyProperty.RegisterReadOnly("Groups", typeof(DisablerGroupCollection), typeof(Disabler), new System.Windows.UIPropertyMetadata(null));
			GroupPropertyKey = System.Windows.DependencyProperty.RegisterAttachedReadOnly("Group", typeof(DisablerGroup), typeof(Disabler), new System.Windows.UIPropertyMetadata(null));
			GroupNameProperty = System.Windows.DependencyProperty.RegisterAttached("GroupName", typeof(string), typeof(Disabler), new System.Windows.UIPropertyMetadata(null, OnGroupNamePropertyChanged));

			GroupsProperty = GroupsPropertyKey.DependencyProperty;
			GroupProperty = GroupPropertyKey.DependencyProperty;

			Disable = new System.Windows.Input.RoutedUICommand("Disable all child controls that have been assigned to a disabling group", "Disable", typeof(Disabler));
			Enable = new System.Windows.Input.RoutedUICommand("Enable all child controls that have been assigned to a disabling group", "Enable", typeof(Disabler));
		}
	}
}
