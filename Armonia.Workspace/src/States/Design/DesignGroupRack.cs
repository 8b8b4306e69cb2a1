/*
 * Design state where speakers are grouped and amplifiers are racked. While attached to a workspace
 * it watches the SelectedAmplifiers and SelectedSpeakers collections and keeps CanUnrack and
 * CanUngroup current; the context-menu commands UnGroup and UnRack check those flags before doing
 * anything. When amplifiers join the selection while a rack is the first selected item, each one
 * is toggled into or out of that rack on a later UI cycle and then deselected. The add commands
 * resolve an IOfflineObjectFinder through IoC and let it create the group or rack.
 */
using Armonia.Workspace.Localization;
using Armonia.Workspace.ViewModels;
using Armonia.Workspace.ViewModels.RubberBand;
using Armonia.Workspace.ViewModels.RubberBand.Design;
using Caliburn.Micro;
using DalroVio.Controls;
using DalroVio.Controls.Designer;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Network;
using DalroVio.Windows.Globalization;
using DalroVio.Windows.Grouping;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Armonia.UI.OfflineObjFinder;
using DalroVio.Entities.Grouping;

namespace Armonia.Workspace.States.Design
{
	public sealed class DesignGroupRack : BaseWorkspaceState
	{
		#region Fields

		/// <summary>
		/// Backing fields for the change-notifying flags below; they are recomputed from the
		/// current selection, never set from outside this class.
		/// </summary>
		private bool m_canUngroup;
		private bool m_canUnrack;
		
		#endregion

		#region Properties

		public bool CanUnrack
		{
			get { return m_canUnrack; }
			set
			{
				// Equal values return early, so PropertyChanged is raised only on a real change.
				if(value == m_canUnrack)
				{
					return;
				}
				m_canUnrack = value;
				OnPropertyChanged("CanUnrack");
			}
		}

		public bool CanUngroup
		{
			get { return m_canUngroup; }
			set
			{
				if(value == m_canUngroup)
				{
					return;
				}
				m_canUngroup = value;
				OnPropertyChanged("CanUngroup");
			}
		}

		public override string Name
		{
			get { return LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.Design_GroupRack); }
		}

		public override bool ShowTopButtonBars
		{
			get { return true; }
		}

		#endregion

		#region Constructors

		public DesignGroupRack(ViewModels.Workspace currentWorkspace)
			: base(currentWorkspace)
		{
		}

		#endregion

		#region Methods

		private void SelectedAmplifiers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Runs before the early returns, so removals and resets of the amplifier selection
			// also refresh CanUnrack.
			updateCanUnrack();

			var items = e.NewItems;
			// NewItems is null for Remove and Reset notifications, so only additions can change
			// rack membership.
			if(items == null)
			{
				return;
			}

		// Toggling happens only when the first selected item is a rack, for example a rack
		// selected first and amplifiers added to the selection after it.
		var rack = SelectedItems.FirstOrDefault() as IRack;
		if(rack == null)
		{
			return;
		}

			// Deferred, so rack membership and the selection change only after this
			// CollectionChanged notification has finished.
			Task.Factory.StartOnNextUiCycle(() =>
				{
					var amplifiers = items.OfType<IRackableEntity>().ToList();
					if(amplifiers.Count == 0)
					{
						return;
					}

					// Each amplifier is toggled: with A already in the rack, selecting A and B
					// removes A and adds B.
					foreach(var amplifier in amplifiers)
					{
						if(rack.Entities.Contains(amplifier))
						{
							rack.RemoveEntity(amplifier);
							continue;
						}
						
						rack.AddEntity(amplifier);
					}

					// Containers whose root element is one of the toggled amplifiers are collected
					// so those amplifiers leave the selection after being moved.
					var amplifiersControls = SelectedItems.OfType<IComponentContainer>().Where(x =>
						{
							var entity = x.RootElement() as IRackableEntity;
							return entity != null && amplifiers.Contains(entity);
						}).ToList();

					DeselectRange(amplifiersControls);
				});

		}

		private void SelectedSpeakers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			updateCanUngroup();
		}

		private void updateCanUngroup()
		{
			// True when at least one selected speaker is a group with members; empty groups leave
			// ungrouping disabled.
			var canUngroup = CurrentWorkspace.SelectedSpeakers.OfType<IGroup>().Any(x => x.Members.Any());
			CanUngroup = canUngroup;
		}

		private void updateCanUnrack()
		{
			// True when any selected amplifier is a rack holding entities, or a rackable entity
			// already inside some rack.
			var canUnrack = CurrentWorkspace.SelectedAmplifiers.Any(x => (x is IRack && ((IRack)x).Entities.Any()) || (x is IRackableEntity && ((IRackableEntity)x).IsRacked));
			CanUnrack = canUnrack;
		}

		protected override void AttachWorkspaceEvents(ViewModels.Workspace workspace)
		{
			base.AttachWorkspaceEvents(workspace);

			workspace.SelectedAmplifiers.CollectionChanged += SelectedAmplifiers_CollectionChanged;
			workspace.SelectedSpeakers.CollectionChanged += SelectedSpeakers_CollectionChanged;
		}

		protected override void DetachWorkspaceEvents(ViewModels.Workspace workspace)
		{
			// Handlers come off before the base detaches, the reverse of the order used when
			// attaching.
			workspace.SelectedSpeakers.CollectionChanged -= SelectedSpeakers_CollectionChanged;
			workspace.SelectedAmplifiers.CollectionChanged -= SelectedAmplifiers_CollectionChanged;

			base.DetachWorkspaceEvents(workspace);
		}

		protected override void OnActivate()
		{
			base.OnActivate();
			// Recomputed on activation so the flag matches the amplifier selection as soon as the
			// state becomes active.
			updateCanUnrack();
		}

		protected override void OnSelectedItemsChanged(NotifyCollectionChangedAction action, IList items)
		{
			base.OnSelectedItemsChanged(action, items);

			updateCanUngroup();
			
			{
				var item = SelectedItems.FirstOrDefault();
				var group = item as IRack;
				// The rack hint appears only while the first selected item is a rack and is
				// cleared for any other selection.
				CurrentWorkspace.Hint = (group != null) ? LocalizationManager.GetResource<string>(Helper.LocalizationSource, TextKeys.HintRackAmps) : "";
			}
		}

		/// <summary>
		/// <para>Triggered by the <c>ContextMenu</c>.</para>
		/// </summary>
		public void AddAdvancedGroup()
		{
			// The finder creates the group; this state only chooses the group model type.
			var manager = IoC.Get<IOfflineObjectFinder>();
			manager.AddGroup(GroupModelType.AlignmentGroup);
		}

		/// <summary>
		/// <para>Triggered by the <c>ContextMenu</c>.</para>
		/// </summary>
		public void AddArrayGroup()
		{
			var manager = IoC.Get<IOfflineObjectFinder>();
			manager.AddGroup(GroupModelType.ArrayGroup);
		}

		/// <summary>
		/// <para>Triggered by the <c>ContextMenu</c>.</para>
		/// </summary>
		public void AddBasicGroup()
		{
			var manager = IoC.Get<IOfflineObjectFinder>();
			manager.AddGroup(GroupModelType.BasicGroup);
		}

		/// <summary>
		/// <para>Triggered by the <c>ContextMenu</c>.</para>
		/// </summary>
		public void AddRack()
		{
			var manager = IoC.Get<IOfflineObjectFinder>();
			manager.AddRack();
		}

		public override bool CanDragItems(object itemToDrag)
		{
			// Racks and groups can always be dragged; any other item can be dragged only while no
			// rack or group is selected.
			if((itemToDrag is IRack) || (itemToDrag is IGroup))
			{
				return true;
			}

			return !SelectedItems.Any(x => (x is IRack) || (x is IGroup));
		}

		public override bool CanMove(DesignerBoxItem item)
		{
			// While a group is selected, only an item whose inner content is a group may move;
			// otherwise the base rule decides.
			var isGroupSelected = SelectedItems.Any(i => (i is IGroup));
			var designerBoxItem = item.Content as ContentControl;
			
			// The conditional covers both tests, so a null inner ContentControl also falls through
			// to the base rule.
			return isGroupSelected && designerBoxItem != null ? designerBoxItem.Content is IGroup : base.CanMove(item);
		}

		/// <summary>
		/// <para>Triggered by the <c>ContextMenu</c>.</para>
		/// </summary>
		public void UnGroup()
		{
			// Groups are emptied, not deleted: each selected group keeps existing with no members,
			// and the selection is cleared.
			if(!CanUngroup)
			{
				return;
			}
			// Copied to a list first because clearing members may change what is selected.
			var selectedGroups = SelectedItems.OfType<IGroup>().ToList();
			foreach(var group in selectedGroups)
			{
				group.Members.Clear();
			}
			ClearSelectedItems();
		}

		/// <summary>
		/// <para>Triggered by the <c>ContextMenu</c>.</para>
		/// </summary>
		public void UnRack()
		{
			if(!CanUnrack)
			{
				return;
			}

			//---------------------------------------------------------------------
			//remove all entities from a selected rack
			var selectedRacks = SelectedItems.OfType<IRack>().ToList();
			foreach(var rack in selectedRacks)
			{
				// Reset empties each selected rack, whichever entities it held.
				rack.Reset();
			}

			//---------------------------------------------------------------------
			//looks for all selected entities that are members of a rack
			//remove them from the rack

			{
				// Each racked amplifier is looked up in every rack of the audio system;
				// RemoveEntity returning true stops the search at the rack that held it.
				var itemsInRack = CurrentWorkspace.SelectedAmplifiers.OfType<IRackableEntity>().Where(x => x.IsRacked).ToList();
				var racks = CurrentWorkspace.Parent.AudioHost.AudioSystem.Entities.OfType<IRack>().ToList();
				foreach(var item in itemsInRack)
				{
					foreach(var rack in racks)
					{
						if(rack.RemoveEntity(item))
						{
							break;
						}
					}
				}
				// The selection is cleared after unracking so stale rack or amplifier selections
				// do not remain.
				ClearSelectedItems();
			}
		}

		#endregion
	}
}
