/*
 * Runs the project-sharing box: it lists the project's collaborators and share links, lets the
 * user add collaborators and change roles and links, and sends each change to
 * CloudProjectsManager.Istance. SetStart resets the box, reads the current user's role and id,
 * then loads server data in the background through RefreshData. Adding users is a staged flow:
 * AddNewCollaborators switches to the adding tab, each NewCollaborator row is watched until it is
 * confirmed, and ConfirmAddingUser sends the confirmed rows and reloads. Each list is a private
 * thread-safe collection that views see only through a read-only bindable wrapper.
 */
namespace Armonia.UI.ViewModels.ShareProject
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Composition;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Armonia.UI.ViewModels.ProjectProperties;
	using Armonia.UI.ViewModels.ShareProject.Models;
	using Caliburn.Micro;
	using DalroVio.Audio.Projects.Cloud;
	using DalroVio.Audio.Projects.Cloud.Models;
	using DalroVio.Collections.ObjectModel;
	using DalroVio.Collections.Threading;
	using DalroVio.Diagnostics.Logging;
	using DalroVio.Extensions;
	using DalroVio.Graphics.Extensions;
	using DalroVio.MVVM.Windows;
	using DalroVio.MVVM.Windows.Collections;
	using DalroVio.WebSDK.CloudProjects.Enums;
	using ILoggedUserProvider = DalroVio.Controls.Interfaces.ILoggedUserProvider;
	using LogManager = DalroVio.Diagnostics.Logging.LogManager;
	using DalroVio.Windows.Input;

	/// <summary>
	/// Exported through MEF under IShareProjectBox, so importers receive this view model through
	/// the interface.
	/// </summary>
	[Export(typeof(IShareProjectBox))]
	public class ShareProjectViewModel : LocalizableScreen, IShareProjectBox
	{
		/// <summary>
		/// A second IShareProjectBox export whose factory resolves the instance from the Caliburn
		/// IoC container.
		/// </summary>
		[Export(typeof(IShareProjectBox))]
		static IShareProjectBox CreateShareProjectBox()
		{
			return IoC.Get<IShareProjectBox>();
		}

		/// <summary>
		/// Tab indices written to SelectedTabIndex: the invite tab is the default, and the adding
		/// tab is shown while AddingCollaboratorStage is true.
		/// </summary>
		private const int INVITE_USERS = 1;
		private const int ADDING_USERS = 2;

		private readonly ThreadSafeObservableCollection<NewCollaborator> m_addingCollaborators;
		private bool m_addingCollaboratorStage;
		private bool m_isBusy;

		private readonly ThreadSafeObservableCollection<Collaborator> m_allCollaborators;
		private bool m_canAddNewCollaborator;
		private readonly ThreadSafeObservableCollection<Collaborator> m_collaborators;
		private string m_filter;

		private int m_selectedTabIndex;

		private readonly ThreadSafeObservableCollection<SharedLink> m_sharedLinks;

		/// <summary>
		/// Backs <see cref="ConfirmedAddingCollaborators"/>.
		/// </summary>
		private int m_confirmedAddingCollaborators;

		public IReadOnlyBindableCollection<SharedLink> SharedLinks { get; private set; }

		private void OnAddingCollaboratorStageChanged()
		{
			// Keeps the visible tab in step with the stage, so callers change the stage and not
			// the tab.
			SelectedTabIndex = AddingCollaboratorStage ? ADDING_USERS : INVITE_USERS;
		}

		public IReadOnlyBindableCollection<Collaborator> Collaborators { get; private set; }

		public IReadOnlyBindableCollection<NewCollaborator> AddingCollaborators { get; private set; }

		public IReadOnlyBindableCollection<Collaborator> AllCollaborators { get; private set; }

		public SharedRole? CurrentUserRole { get; private set; }

		public bool CanInviteUsers { get; private set; }

		public Guid? CurrentUserId { get; private set; }

		/// <summary>
		/// Reloads collaborators, the manager's full collaborator map and share links, in that
		/// order, replacing each list's contents. The role is recomputed only when CurrentUserId
		/// matches a returned collaborator, so an unmatched or null id keeps the role found in
		/// SetStart.
		/// </summary>
		private async Task RefreshData()
		{
			var collaborators = await CloudProjectsManager.Istance.GetCollaborators();
			m_collaborators.Clear();
			m_collaborators.AddRange(collaborators);

			m_allCollaborators.Clear();
			m_allCollaborators.AddRange(CloudProjectsManager.Istance.AllCollaborators.Values);

			var links = await CloudProjectsManager.Istance.GetSharedLinks();
			ClearSharedLinks();
			m_sharedLinks.AddRange(links);

			var me = collaborators.FirstOrDefault(x => x.UserId == CurrentUserId);
			if (me != null)
			{
				CurrentUserRole = me.Role;
				// A null role makes the lifted comparison false, so the user then cannot invite.
				CanInviteUsers = CurrentUserRole <= SharedRole.Editor;
			}
		}

		public ProjectInfos ProjectInfos { get; private set; }

		public SupportInfos SupportInfos { get; private set; }

		public string Filter
		{
			get => m_filter;
			set
			{
				// The comparison ignores case, so changing only the letter case neither stores the
				// value nor raises a notification.
				if (string.Equals(m_filter, value, StringComparison.InvariantCultureIgnoreCase))
					return;

				m_filter = value;
				NotifyOfPropertyChange(nameof(Filter));
			}
		}


		public bool CanAddNewCollaborator
		{
			get => m_canAddNewCollaborator;
			set
			{
				if (value == m_canAddNewCollaborator)
					return;

				m_canAddNewCollaborator = value;
				NotifyOfPropertyChange(nameof(CanAddNewCollaborator));
			}
		}

		public ShareProjectViewModel()
		{
			// Each backing list gets one read-only bindable wrapper here. The view model changes
			// the backing list and bindings see the change through the wrapper.
			m_sharedLinks = new ThreadSafeObservableCollection<SharedLink>();
			SharedLinks = m_sharedLinks.AsReadOnlyBindable();

			m_collaborators = new ThreadSafeObservableCollection<Collaborator>();
			Collaborators = m_collaborators.AsReadOnlyBindable();

			m_addingCollaborators = new ThreadSafeObservableCollection<NewCollaborator>();
			AddingCollaborators = m_addingCollaborators.AsReadOnlyBindable();

			m_allCollaborators = new ThreadSafeObservableCollection<Collaborator>();
			AllCollaborators = m_allCollaborators.AsReadOnlyBindable();

			ResendInvitationCommand = new DelegateCommand<Collaborator>(resendInvitation);

			ProjectInfos = new ProjectInfos();
			SupportInfos = new SupportInfos();
		}

		/// <summary>
		/// Updates the <see cref="ConfirmedAddingCollaborators"/> accordingly to the
		/// <see cref="AddingCollaborators"/> collection.
		/// </summary>
		public int ConfirmedAddingCollaborators
		{
			get => m_confirmedAddingCollaborators;
			set
			{
				if (value == m_confirmedAddingCollaborators)
					return;

				m_confirmedAddingCollaborators = value;
				NotifyOfPropertyChange(nameof(ConfirmedAddingCollaborators));
			}
		}

		public void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if(!(sender is FrameworkElement element))
				return;
			if(!(element.DataContext is Collaborator user))
				return;

			// The role change is sent in the background and not awaited. The local refresh runs at
			// once, whatever the server answers.
			Task.Factory.StartNew(async () => { await CloudProjectsManager.Istance.UpdateUserRole(user.UserId, e.AddedItems.OfType<SharedRole>().First()); });
			m_collaborators.Refresh();
		}

		public void Selector_OnShareLinkSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!(sender is FrameworkElement element))
				return;
			if (!(element.DataContext is SharedLink link))
				return;

			// The old role is needed to delete the link that used it. FirstOrDefault allows a
			// first selection that has no removed item.
			SharedRole oldValue = e.RemovedItems.OfType<SharedRole>().FirstOrDefault();
			SharedRole newValue = e.AddedItems.OfType<SharedRole>().First();
			
			Task.Factory.StartNew(async () =>
			{
				// A link with no URL has no server link yet, so one is created for the new role.
				if (String.IsNullOrWhiteSpace(link.Url))
				{
					var createdLink = await CloudProjectsManager.Istance.CreateShareLink(newValue);
					link.Url = createdLink.Link;
				}
				else
				{
					// Replacing a link deletes the old role's link before creating the new one. If
					// the delete fails, the row gets its old role back but its URL stays empty. If
					// creation returns null, the old URL is put back.
					string oldUrl = link.Url;
					link.Url = String.Empty;

					var deleted = await CloudProjectsManager.Istance.DeleteSharedLink(oldValue);
					if(!deleted)
					{
						link.IsDeleting = false;
						link.Role = oldValue;
						return;
					}

					var createdLink = await CloudProjectsManager.Istance.CreateShareLink(newValue);
					link.Url = createdLink == null ? oldUrl : createdLink.Link;
				}

				SharedLinks.Refresh();
			});
		}


		/// <summary>
		/// Called whenever the remove button clicked.
		/// </summary>
		public async void OnRemoveUserClicked(object sender, RoutedEventArgs e)
		{
			var content = sender as ContentControl;

			if (!(content?.DataContext is Collaborator user))
				return;

			// Removal and a one-second delay start together, so the row stays in the list for at
			// least a second even if the server answers sooner.
			var delayTask = Task.Delay(1000);
			var removeUserTask = CloudProjectsManager.Istance.RemoveUserFromProject(user, false);

			await delayTask;

			m_collaborators.Remove(user);

			// On failure the user is added back at the end of the list, not at its old position.
			if (!await removeUserTask)
			{
				m_collaborators.Add(user);
			}

			Filter = string.Empty;
		}

		/// <summary>
		/// Called whenever the remove button clicked.
		/// </summary>
		public async void OnDeleteSharedLinkClicked(object sender, RoutedEventArgs e)
		{
			var content = sender as ContentControl;

			if (!(content?.DataContext is SharedLink sharedLink))
				return;
			// A link without a role is not sent to the server for deletion.
			if (sharedLink.Role == null)
				return;

			sharedLink.IsDeleting = true;

			// IsDeleting is set before the call, and the row stays in the list when the delete
			// fails.
			if (!await CloudProjectsManager.Istance.DeleteSharedLink(sharedLink.Role.Value))
				return;

			m_sharedLinks.Remove(sharedLink);
		}

		public async void OnNewCollaboratorRemoved(object sender, RoutedEventArgs e)
		{
			var content = sender as ContentControl;

			if (!(content?.DataContext is NewCollaborator collaborator))
				return;

			collaborator.IsDeleting = true;

			// The half-second pause keeps the deleting state visible before the row is removed.
			await Task.Delay(500);
			collaborator.PropertyChanged -= NewCollaborator_PropertyChanged;

			m_addingCollaborators.Remove(collaborator);

			// Adding is enabled again because the row that blocked it may be the one just removed.
			CanAddNewCollaborator = true;

			refreshConfirmedAddingCollaborators();
		}

		private void NewCollaborator_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Reacts only to Confirmed, then detaches itself, so each row re-enables adding and
			// updates the count once.
			if (!(sender is NewCollaborator collaborator) || e.PropertyName != nameof(collaborator.Confirmed))
				return;

			CanAddNewCollaborator = true;
			collaborator.PropertyChanged -= NewCollaborator_PropertyChanged;
			refreshConfirmedAddingCollaborators();
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			// The child info screens share this screen's lifetime: they are activated and
			// refreshed here, and saved before being deactivated in OnDeactivate.
			ProjectInfos.Activate();
			SupportInfos.Activate();

			ProjectInfos.Refresh();
			SupportInfos.Refresh();
		}

		protected override void OnDeactivate(bool close)
		{
			ProjectInfos.Save();
			SupportInfos.Save();

			ProjectInfos.Deactivate(close);
			SupportInfos.Deactivate(close);

			base.OnDeactivate(close);
		}

		public void AddNewCollaborator()
		{
			var collaborator = new NewCollaborator();

			// A non-blank search text is copied into the new row's email as a starting value.
			if(!string.IsNullOrWhiteSpace(Filter))
			{
				collaborator.Email = Filter;
			}
			collaborator.PropertyChanged += NewCollaborator_PropertyChanged;

			m_addingCollaborators.Add(collaborator);

			// Adding stays disabled until this row is confirmed or removed.
			CanAddNewCollaborator = false;

			refreshConfirmedAddingCollaborators();
		}

		private void refreshConfirmedAddingCollaborators()
		{
			ConfirmedAddingCollaborators = m_addingCollaborators.Count(x => x.Confirmed);
		}

		public bool AddingCollaboratorStage
		{
			get => m_addingCollaboratorStage;
			set
			{
				if (value == m_addingCollaboratorStage)
					return;

				m_addingCollaboratorStage = value;
				NotifyOfPropertyChange(nameof(AddingCollaboratorStage));

				OnAddingCollaboratorStageChanged();
			}
		}

		public void AddNewCollaborators()
		{
			AddingCollaboratorStage = true;
			AddNewCollaborator();
		}

		public void ClearNewCollaborators()
		{
			// Handlers are detached before clearing, so removed rows no longer call back into this
			// view model.
			foreach(var rm in m_addingCollaborators)
				rm.PropertyChanged -= NewCollaborator_PropertyChanged;

			m_addingCollaborators.Clear();
			refreshConfirmedAddingCollaborators();
		}

		public void ClearSharedLinks()
		{
			m_sharedLinks.Clear();
		}

		public void CancelAddingUser()
		{
			ClearNewCollaborators();
			AddingCollaboratorStage = false;
		}

		public async void ConfirmAddingUser()
		{
			IsBusy = true;

			// DistinctBy runs before the Where, so only the first row per email is kept. If that
			// first row is unconfirmed, a later confirmed row with the same email is also dropped.
			await CloudProjectsManager.Istance.ShareProjectWithUsers(
				m_addingCollaborators.DistinctBy(c => c.Email)
					.Where(c => c.Confirmed && c.Role != null)
					.ToDictionary(c => c.Email, c => c.Role.Value));

			try
			{
				await RefreshData();
			}
			catch (Exception e)
			{
				// A failed reload is only logged, so the clean-up below still runs and the busy
				// state is cleared.
				LogManager.WriteWarning(e.GetLogMessage("Can't load the sharing data"));
			}

			ClearNewCollaborators();
			IsBusy = false;
			Filter = string.Empty;
			AddingCollaboratorStage = false;
		}

		public void OnNewCollaboratorChose(object sender)
		{
			FrameworkElement element = sender as FrameworkElement;

			if (!(element?.DataContext is Collaborator user))
				return;

			// The picked user's details fill the first unconfirmed row.
			var newCollaborator = m_addingCollaborators.FirstOrDefault(c => !c.Confirmed);

			newCollaborator.Name = user.Name;
			newCollaborator.Surname = user.Surname;
			newCollaborator.Email = user.Email;
		}

		public void AddNewLink()
		{
			var sharedLink = new SharedLink();
			// The new row has no URL and no role, so its first role selection creates the server
			// link.
			m_sharedLinks.Add(sharedLink);
		}

		/// <summary>
		/// The skeleton copies the link to the clipboard and set the <see cref="SharedLink.Copied"/> values to true,
		/// after three seconds it set it back to false.
		/// </summary>
		public async void CopyLink(object sender)
		{
			FrameworkElement element = sender as FrameworkElement;

			if (!(element?.DataContext is SharedLink link))
				return;

			link.Copied = true;

			// The clipboard is retried every 500 ms within a three-second budget, and any time
			// left is then waited. Example: two failures use 1000 ms, so the link shows as copied
			// for about 2000 ms more. After six failures the budget is 0 and the flag resets at
			// once.
			int totalDelay = 3000;
			while(totalDelay > 0)
			{
				try
				{
					Clipboard.SetText(link.Url);
					break;
				}
				catch (Exception e)
				{
					LogManager.WriteWarning(e.GetLogMessage("Can't copy the link"));
					
					await Task.Delay(500);
					totalDelay -= 500;
				}
			}

			if (totalDelay > 0)
				await Task.Delay(totalDelay);
			link.Copied = false;
		}

		public void DeleteNewLink(object sender)
		{
			FrameworkElement element = sender as FrameworkElement;

			if (!(element?.DataContext is SharedLink sharedLink))
				return;

			// Only the local row is removed. No server call is made.
			m_sharedLinks.Remove(sharedLink);
		}

		/// <summary>
		/// Set the initial tab and cleans all the data.
		/// </summary>
		public void SetStart()
		{
			SelectedTabIndex = INVITE_USERS;

			// The field is set directly, so no Filter notification is raised.
			m_filter = string.Empty;

			ClearSharedLinks();
			m_collaborators.Clear();
			ClearNewCollaborators();

			// Now we are able to recognize the current user role
			CurrentUserRole = CloudProjectsManager.Istance.GetMyRole();
			// The role is read synchronously, so permissions are known before the background
			// reload finishes.
			CanInviteUsers = CurrentUserRole <= SharedRole.Editor;

			var loggedUserProvider = IoC.Get<ILoggedUserProvider>();
			// A missing user or an id that is not a Guid gives a null CurrentUserId. RefreshData
			// then cannot match the user.
			if (Guid.TryParse(loggedUserProvider.User?.Id, out var currentUserId))
			{
				CurrentUserId = currentUserId;
			}
			else
			{
				CurrentUserId = null;
			}

			// The reload runs off the calling thread and IsBusy is cleared in finally, so it
			// resets even if RefreshData throws.
			Task.Factory.StartNew(async () =>
			{
				IsBusy = true;

				try
				{
					await RefreshData();
				}
				catch (Exception e)
				{
					LogManager.WriteWarning(e.GetLogMessage("Can't load the sharing data"));
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		public int SelectedTabIndex
		{
			get => m_selectedTabIndex;
			set
			{
				if (value == m_selectedTabIndex)
					return;

				m_selectedTabIndex = value;
				NotifyOfPropertyChange(nameof(SelectedTabIndex));
			}
		}

		/// <summary>
		/// Shows if the box is busy to do some operation.
		/// </summary>
		public bool IsBusy
		{
			get => m_isBusy;
			set
			{
				if (value == m_isBusy)
					return;

				m_isBusy = value;
				NotifyOfPropertyChange(nameof(IsBusy));
			}
		}

		public ICommand ResendInvitationCommand { get; private set; }

		private async void resendInvitation(Collaborator collaborator)
		{
			await CloudProjectsManager.Istance.ResendInvitationToProject(collaborator);
		}

		public override void TryClose(bool? dialogResult)
		{
			// Pending rows and links are dropped, and row handlers detached, before the box
			// closes.
			ClearSharedLinks();
			ClearNewCollaborators();

			base.TryClose(dialogResult);
		}
	}
}
