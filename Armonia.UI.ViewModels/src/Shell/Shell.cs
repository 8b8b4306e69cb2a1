using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Armonia.UI.Menu;
using Armonia.UI.Notifications;
using Armonia.UI.Options;
using Armonia.UI.Ribbon;
using Armonia.UI.Shell;
using Armonia.UI.StatusBar;
using Armonia.UI.ViewModels.Menu;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.ComponentModel;
using DalroVio.Events;
using DalroVio.MVVM;
using DalroVio.MVVM.Enums;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace Armonia.UI.ViewModels.Shell
{
	/// <summary>
	/// The Armonia shell: it conducts the shell panes (all of them active while the shell is, one of
	/// them selected), holds the ribbon with its menu, the status bar, the notification center and the
	/// options pane, and carries out the entity, status and preset operations the views ask for.
	/// </summary>
	[Export(typeof(IShell))]
	[Export(typeof(IApplicationBusyManager))]
	public partial class Shell : LocalizableConductor<IShellPane>.Collection.AllActive, IShell, IApplicationBusyManager
	{
		#region Fields

		private Uri m_ImageUri;
		private IShellPane m_SelectedPane;
		private bool m_LockUserInteraction;
		private bool m_ShowBlur;
		private bool m_IsAutoTestRunning;
		private int m_BusyOperations;
		private SysMode.SystemModeManagerViewModel m_SystemModeManager;

		#endregion

		#region Events

		public event EventHandler<EventArgsWrapper<IEnumerable<object>>> OnCopy;

		public event EventHandler<EventArgsWrapper<IEnumerable<object>>> OnPaste;

		public event EventHandler<PropertyChangingEventArgs<object>> PropertyChanging;

		#endregion

		#region Ctor

		/// <summary>
		/// The ribbon (with its menu), the status bar and the notification center follow the shell's
		/// activation; the options pane, when the program exports one, is shown as a window of its own.
		/// </summary>
		[ImportingConstructor]
		public Shell(IRibbon ribbon, IStatusBar statusBar, INotificationCenter notificationCenter, IAudioPluginHost audioHost,
			[Import(AllowDefault = true)] IOptionsPane optionsPane)
		{
			AudioHost = audioHost;

			Ribbon = ribbon;
			if (Ribbon != null)
			{
				Ribbon.Parent = this;
				Ribbon.TryConductWith(this);
			}

			StatusBar = statusBar;
			if (StatusBar != null)
			{
				StatusBar.Parent = this;
				StatusBar.TryConductWith(this);
			}

			NotificationCenter = notificationCenter;
			if (NotificationCenter != null)
				NotificationCenter.TryConductWith(this);

			OptionsPane = optionsPane;
			if (OptionsPane != null)
				OptionsPane.Parent = this;

			// The "More" entry of the menu: plug-ins add their own entries under it; opening it
			// refreshes whether each of them can run now.
			MoreSubMenu = new ActionMenuItem(() =>
			{
				foreach (var item in MoreSubMenu.Items.OfType<IActionMenuItem>())
					item.ReEvaluateCanExecute();
			}, () => MoreSubMenu.Items.Count > 0);
			if (Menu != null)
				Menu.Items.Add(MoreSubMenu);

			Items.CollectionChanged += Panes_CollectionChanged;
		}

		#endregion

		#region Properties

		public Uri ImageUri
		{
			get { return m_ImageUri; }
			set
			{
				if (m_ImageUri != value)
				{
					m_ImageUri = value;
					NotifyOfPropertyChange(() => ImageUri);
				}
			}
		}

		/// <summary>
		/// The panes are the conducted items: a pane added here gets the shell as parent.
		/// </summary>
		public BindableCollection<IShellPane> Panes => Items;

		public IRibbon Ribbon { get; }

		public IMenu Menu => Ribbon?.Menu;

		public IActionMenuItem MoreSubMenu { get; }

		public IStatusBar StatusBar { get; }

		public INotificationCenter NotificationCenter { get; }

		public IOptionsPane OptionsPane { get; }

		/// <summary>
		/// The synchronization and deploy controls of the system (sync on/off, controls and UI, the server the system
		/// runs on), created when the shell is first shown (or first asked for): it follows the program's system-mode
		/// manager and audio system, which exist by then.
		/// </summary>
		public SysMode.SystemModeManagerViewModel SystemModeManager => m_SystemModeManager ??= new SysMode.SystemModeManagerViewModel();

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_SystemModeManager ??= new SysMode.SystemModeManagerViewModel();
		}

		public IAudioPluginHost AudioHost { get; }

		/// <summary>
		/// The pane shown in front. A pane selected while not among the panes joins them; when the
		/// selected pane leaves the panes, the main system pane (else the first by priority) is selected.
		/// </summary>
		public IShellPane SelectedPane
		{
			get { return m_SelectedPane; }
			set
			{
				if (ReferenceEquals(m_SelectedPane, value))
					return;

				if (RaisePropertyChanging(nameof(SelectedPane), m_SelectedPane, value))
					return;

				if (value != null && !Panes.Contains(value))
					ActivateItem(value);

				m_SelectedPane = value;
				NotifyOfPropertyChange(() => SelectedPane);
			}
		}

		/// <summary>
		/// The pane that shows the system's entities (the audio workspace).
		/// </summary>
		public IMainShellPane MainSystemPane => Panes.OfType<IMainShellPane>().FirstOrDefault();

		public bool LockUserInteraction
		{
			get { return m_LockUserInteraction; }
			set
			{
				if (m_LockUserInteraction == value)
					return;

				if (RaisePropertyChanging(nameof(LockUserInteraction), m_LockUserInteraction, value))
					return;

				m_LockUserInteraction = value;
				NotifyOfPropertyChange(() => LockUserInteraction);
			}
		}

		public bool ShowBlur
		{
			get { return m_ShowBlur; }
			set
			{
				if (m_ShowBlur != value)
				{
					m_ShowBlur = value;
					NotifyOfPropertyChange(() => ShowBlur);
				}
			}
		}

		public bool IsAutoTestRunning
		{
			get { return m_IsAutoTestRunning; }
			set
			{
				if (m_IsAutoTestRunning != value)
				{
					m_IsAutoTestRunning = value;
					NotifyOfPropertyChange(() => IsAutoTestRunning);
				}
			}
		}

		/// <summary>
		/// True while an operation started with <see cref="DoAsyncBusyOperation"/> runs.
		/// </summary>
		public bool IsBusy => m_BusyOperations > 0;

		/// <summary>
		/// The preview image saved with the project when the selected pane cannot take one; null while
		/// none was recorded.
		/// </summary>
		public string LastPreviewPath { get; set; }

		public CultureInfo Culture => this.GetCurrentCulture();

		#endregion

		#region Panes

		/// <summary>
		/// Activates the pane (adding it to the panes) and, with <paramref name="select"/>, brings it in
		/// front. The options pane is not docked: it is shown as a dialog.
		/// </summary>
		public void ActivateItem(IShellPane item, bool select)
		{
			if (item == null)
				return;

			ActivateItem(item);

			if (select && !(item is IWindowShellPane))
				SelectedPane = item;
		}

		public override void ActivateItem(IShellPane item)
		{
			if (item is IWindowShellPane)
			{
				item.Parent = this;
				IoC.Get<IWindowManagerEx>().ShowDialog(item);
				return;
			}

			base.ActivateItem(item);
		}

		/// <summary>
		/// A pane that cannot survive a deactivation is closed (and leaves the panes) instead.
		/// </summary>
		public override void DeactivateItem(IShellPane item, bool close)
		{
			if (!close && item is ISurvivable survivable && !survivable.CanSurviveDeactivation)
				close = true;

			base.DeactivateItem(item, close);
		}

		public void PinAllPanes()
		{
			foreach (var pane in Panes.OfType<IDockable>())
				pane.IsPinned = true;
		}

		public void UnpinAllPanes()
		{
			foreach (var pane in Panes.OfType<IDockable>())
				pane.IsPinned = false;
		}

		/// <summary>
		/// Closes the dockable panes whose docking mode is one of <paramref name="mode"/>; persistent
		/// panes are only deactivated.
		/// </summary>
		public void CloseAllPanes(DockingMode mode = DockingMode.Document | DockingMode.Details)
		{
			foreach (var pane in Panes.Where(p => p is IDockable dockable && (dockable.Mode & mode) != 0).ToList())
				DeactivateItem(pane, false);
		}

		private void Panes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// All panes are active while the shell is: a pane added later is activated at once.
			if (IsActive && e.NewItems != null)
			{
				foreach (var pane in e.NewItems.OfType<IShellPane>())
					ScreenExtensions.TryActivate(pane);
			}

			if (m_SelectedPane != null && !Panes.Contains(m_SelectedPane))
				SelectedPane = (IShellPane)MainSystemPane ?? Panes.OrderBy(p => p.Priority).FirstOrDefault();

			NotifyOfPropertyChange(() => MainSystemPane);
		}

		/// <summary>
		/// Raises <see cref="PropertyChanging"/>; true when a handler cancels the change.
		/// </summary>
		private bool RaisePropertyChanging(string propertyName, object oldValue, object newValue)
		{
			var handler = PropertyChanging;
			if (handler == null)
				return false;

			var args = new PropertyChangingEventArgs<object>(propertyName, oldValue, newValue);
			handler(this, args);
			return args.Cancel;
		}


		#endregion

		#region Busy operations

		/// <summary>
		/// Runs the operation off the UI thread; the shell stays busy until every such operation ends.
		/// </summary>
		public void DoAsyncBusyOperation(Action operation)
		{
			m_BusyOperations++;
			NotifyOfPropertyChange(() => IsBusy);

			Task.Run(operation).ContinueWith(task =>
			{
				if (task.Exception != null)
					LogManager.WriteError("Busy operation failed: {0}", task.Exception.GetBaseException());

				Execute.OnUIThread(() =>
				{
					m_BusyOperations--;
					NotifyOfPropertyChange(() => IsBusy);
				});
			});
		}

		#endregion

		#region Options, help, project

		public void ShowOptions()
		{
			if (OptionsPane != null)
				ActivateItem(OptionsPane);
		}

		public void ShowOptionsItemGroup(Guid guid)
		{
			if (OptionsPane == null)
				return;

			OptionsPane.ShowItemsGroup(guid);
			ActivateItem(OptionsPane);
		}

		/// <summary>
		/// Opens the folder of the help documents installed with the program.
		/// </summary>
		public void ShowHelp()
		{
			var helpDirectory = Armonia.Common.Constants.ARMONIA_HELP_DIR;
			if (!System.IO.Directory.Exists(helpDirectory))
			{
				LogManager.WriteWarning("Help folder not found: {0}", helpDirectory);
				return;
			}

			Process.Start(new ProcessStartInfo(helpDirectory) { UseShellExecute = true });
		}

		public void ShowGarsalinLoginWindow()
		{
			IoC.Get<IArmoniaWindowManager>().ShowGarsalinLoginBox();
		}

		public void ShowProjectProperties()
		{
			IoC.Get<IWindowManagerEx>().ShowDialog(IoC.Get<IProjectProperties>());
		}

		/// <summary>
		/// The views hosts window is exported under its type's name (ViewsHostsWindow's [Export]).
		/// </summary>
		public const string VIEWS_HOSTS_WINDOW_CONTRACT = "Armonia.UI.ViewModels.ViewsHosts.ViewsHostsWindow";

		public void ShowViewsHosts()
		{
			IoC.Get<IWindowManagerEx>().ShowDialog(IoC.GetInstance(typeof(object), VIEWS_HOSTS_WINDOW_CONTRACT));
		}

		/// <summary>
		/// Prints the current system's details through the print service the program exports for the audio system
		/// </summary>
		public void Print(bool preview)
		{
			IoC.Get<IPrintService<AudioSystem>>().Print(AudioHost.AudioSystem);
		}

		#endregion

		#region ILocalizationAware

		protected override void OnCultureChanged(CultureInfo oldCulture, CultureInfo newCulture)
		{
			base.OnCultureChanged(oldCulture, newCulture);
			NotifyOfPropertyChange(() => Culture);
		}

		#endregion
	}
}
