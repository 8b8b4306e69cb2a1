/*
 * Drives a window that lists views hosts with their rooms. From it the user can mark hosts
 * excluded or preferred, sort the list and undeploy the local machine. After activation the list
 * starts with a row whose host is null, standing for this PC, and a null IViewsHost argument means
 * that row in every action. OnActivate fills the list and subscribes to entity and local-server
 * events; OnDeactivate unsubscribes, empties the list and stores the tab flag. Loaded reads saved
 * preferences and SaveClose writes them back before closing, while undeploying the local machine
 * passes through ConfirmUndeploy and then ConfirmedUndeploy.
 */
using Armonia.UI.ViewModels.Enum;
using Armonia.UI.ViewModels.Localization;
using Armonia.UI.ViewModels.Wrappers;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Discovery;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Audio.Windows.InstallSys;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace Armonia.UI.ViewModels.ViewsHosts
{
    [Export]
    public class ViewsHostsWindow : LocalizableScreen
    {
        #region Variables
        /// <summary>
        /// Writable list owned by this screen; views see it only through the read-only ViewsHosts
        /// wrapper.
        /// </summary>
        private readonly ThreadSafeObservableCollection<ViewsHostWrapper> m_viewsHosts;
        /// <summary>
        /// Set once the local undeploy has been confirmed and started. It is cleared on activation
        /// and when the local server's ProjectId becomes Guid.Empty.
        /// </summary>
        private bool m_confirmedUndeploy;
        /// <summary>
        /// Set by UndeployLocalhost, and cleared by the undo action, by confirming and on
        /// activation.
        /// </summary>
        private bool m_confirmUndeploy;
        private SortableViewsHostColumns m_currentSort;
        private bool m_excludeLocalhost;
        private bool m_isSortASC;
        private bool m_isViewsHostCompleted;
        private int m_selectedTabIndex;
        #endregion
        #region Properties
        public bool ConfirmedUndeploy
        {
            get { return m_confirmedUndeploy; }
            set
            {
                if (m_confirmedUndeploy == value) return;
                m_confirmedUndeploy = value;
                NotifyOfPropertyChange(() => ConfirmedUndeploy);
            }
        }
        public bool ConfirmUndeploy
        {
            get { return m_confirmUndeploy; }
            set
            {
                if (m_confirmUndeploy == value) return;
                m_confirmUndeploy = value;
                NotifyOfPropertyChange(() => ConfirmUndeploy);
            }
        }
        public SortableViewsHostColumns CurrentSort
        {
            get { return m_currentSort; }
            set
            {
                if (m_currentSort == value) return;
                m_currentSort = value;
                NotifyOfPropertyChange(() => CurrentSort);
            }
        }
        public bool ExcludeLocalHost
        {
            get { return m_excludeLocalhost; }
            set
            {
                if (m_excludeLocalhost == value) return;
                m_excludeLocalhost = value;
                NotifyOfPropertyChange(() => ExcludeLocalHost);
            }
        }
        public bool IsSortASC
        {
            get { return m_isSortASC; }
            set
            {
                if (m_isSortASC == value) return;
                m_isSortASC = value;
                NotifyOfPropertyChange(() => IsSortASC);
            }
        }
        public bool IsViewsHostCompleted
        {
            get { return m_isViewsHostCompleted; }
            private set
            {
                if (m_isViewsHostCompleted == value) return;
                m_isViewsHostCompleted = value;
                NotifyOfPropertyChange(() => IsViewsHostCompleted);
            }
        }
        public int SelectedTabIndex
        {
            get { return m_selectedTabIndex; }
            set
            {
                if (m_selectedTabIndex == value) return;
                m_selectedTabIndex = value;
                // Selecting the tab at index 1 marks the views host tab as seen. This setter never
                // sets the flag back to false, and OnDeactivate stores it in the project infos.
                if (m_selectedTabIndex == 1) IsViewsHostCompleted = true;
                NotifyOfPropertyChange(() => SelectedTabIndex);
            }
        }
        public ReadOnlyBindableCollection<ViewsHostWrapper> ViewsHosts { get; }
        #endregion
        #region Constructors
        public ViewsHostsWindow()
        {
            CurrentSort = SortableViewsHostColumns.NameAndStatus;
            m_viewsHosts = new ThreadSafeObservableCollection<ViewsHostWrapper>();
            ViewsHosts = m_viewsHosts.AsReadOnlyBindable();
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Adds a row for each new views host and looks up its room with a freshly fetched room
        /// list for every event.
        /// </summary>
        private void audioSystemOnEntityAdded(object sender, EntityAddedEventArgs e)
        {
            if (!(e.Entity is IViewsHost entity)) return;
            m_viewsHosts.Add(new ViewsHostWrapper(entity, getRoomName(entity)));
        }
        private void audioSystemOnEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            IEntity entity = e.Entity;
            if (!(entity is IViewsHost viewsHost)) return;

            // Matches rows by host reference, so the local row, whose host is null, is never
            // removed here.
            ViewsHostWrapper viewsHostWrapper = m_viewsHosts.FirstOrDefault(s => s.ViewsHost == viewsHost);

            if (viewsHostWrapper == null) return;

            m_viewsHosts.Remove(viewsHostWrapper);
        }
        private void localHostServerOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            // Only ProjectId changes are handled: once it equals Guid.Empty, the
            // confirmed-undeploy flag is cleared.
            if (e.PropertyName.Equals("ProjectId"))
            {
                if (InstSysDiscoveryManager.Instance.LocalHostServer.ProjectId == Guid.Empty) ConfirmedUndeploy = false;
            }
        }
        /// <summary>
        /// Disposes every wrapper before emptying the list; both activation and deactivation call
        /// this.
        /// </summary>
        private void clearViewsHost()
        {
            foreach (ViewsHostWrapper viewsHost in m_viewsHosts)
            {
                viewsHost.Dispose();
            }
            m_viewsHosts.Clear();
        }
        /// <summary>
        /// Gathers the rooms of every rooms manager from the provider into one list.
        /// </summary>
        private static List<DalroVio.Audio.Windows.Rooms.Room> getAllRooms()
        {
            List<DalroVio.Audio.Windows.Rooms.Room> rooms = new List<DalroVio.Audio.Windows.Rooms.Room>();
            IProvideRoomsManagers provider = IoC.Get<IProvideRoomsManagers>();
            foreach (DalroVio.Audio.Windows.Rooms.RoomsManager roomsManager in provider.GetRoomsManagers())
            {
                rooms.AddRange(roomsManager.GetAllRooms());
            }
            return rooms;
        }
        /// <summary>
        /// Returns the name of the first room that contains the entity, or an empty name when none
        /// does. A null rooms list makes the method fetch all rooms itself.
        /// </summary>
        private static string getRoomName(IEntity server, List<DalroVio.Audio.Windows.Rooms.Room> rooms = null)
        {
            if (rooms == null) rooms = getAllRooms();
            foreach (DalroVio.Audio.Windows.Rooms.Room room in rooms)
            {
                if (room.ContainsItem(server)) return room.Name;
            }
            return "";
        }
        #endregion
        #region Overrides
        protected override void OnActivate()
        {
            var audioSystemManager = IoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem;
            clearViewsHost();
            // The this-PC row goes in first, with a null host and a localized name.
            m_viewsHosts.Add(new ViewsHostWrapper(null, LocalizationManager.GetResource<string>(TextKeysArmoniaVm.ThisPc)));
            // The room list is fetched once and shared by every initial row instead of being
            // fetched once per host.
            List<DalroVio.Audio.Windows.Rooms.Room> rooms = getAllRooms();

            m_viewsHosts.AddRange(audioSystemManager.Entities.OfType<IViewsHost>().Select(e => new ViewsHostWrapper(e, getRoomName(e, rooms))));
            // These subscriptions must be matched by the removals in OnDeactivate, or the handlers
            // would keep receiving events after the window closes.
            audioSystemManager.EntityAdded += audioSystemOnEntityAdded;
            audioSystemManager.EntityRemoved += audioSystemOnEntityRemoved;
            InstSysDiscoveryManager.Instance.LocalHostServer.PropertyChanged += localHostServerOnPropertyChanged;
            // Each activation starts with no pending and no confirmed undeploy.
            ConfirmUndeploy = false;
            ConfirmedUndeploy = false;
            base.OnActivate();
        }
        protected override void OnDeactivate(bool close)
        {
            var audioSystemManager = IoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem;
            audioSystemManager.EntityAdded -= audioSystemOnEntityAdded;
            audioSystemManager.EntityRemoved -= audioSystemOnEntityRemoved;
            InstSysDiscoveryManager.Instance.LocalHostServer.PropertyChanged -= localHostServerOnPropertyChanged;
            clearViewsHost();
            // Stores the tab flag even when SaveClose was not used, so closing by other means
            // keeps it.
            IoC.Get<IProvideProjectInfos>().IsShownViewsHostTab = IsViewsHostCompleted;
            base.OnDeactivate(close);
        }
        #endregion
        #region Public Methods
        public void CloseWindow()
        {
            // Closing is skipped while the screen is inactive.
            if (!IsActive) return;
            TryClose();
        }
        /// <summary>
        /// Acts only for the local row. It hides the confirmation, marks the undeploy as confirmed
        /// and then awaits a forced undeploy of the local host server.
        /// </summary>
        public async void ConfirmUndeployLocalHost(IViewsHost viewsHost)
        {
            if (viewsHost == null)
            {
                ConfirmUndeploy = false;
                ConfirmedUndeploy = true;
                await InstallationSystemManager.Instance.ForceUndeploy(new[] { InstSysDiscoveryManager.Instance.LocalHostServer });
            }
        }
        /// <summary>
        /// A null host toggles ExcludeLocalHost. For any other host, Excluded is flipped, and when
        /// it becomes true Preferred is cleared, so this action never leaves a host both excluded
        /// and preferred.
        /// </summary>
        public void ExcludeViewsHost(IViewsHost viewsHost)
        {
            if (viewsHost == null)
            {
                ExcludeLocalHost = !ExcludeLocalHost;
                return;
            }
            viewsHost.Excluded.EditableState = !viewsHost.Excluded.EditableState;
            if (viewsHost.Excluded.EditableState) viewsHost.Preferred.EditableState = false;
        }
        public void Loaded()
        {
            IProvideProjectInfos projectInfosProvider = IoC.Get<IProvideProjectInfos>();
            ExcludeLocalHost = projectInfosProvider.ExcludeLocalHost;
            // The stored sort is an int and falls back to NameAndStatus when it is not a defined
            // SortableViewsHostColumns value.
            CurrentSort = System.Enum.IsDefined(typeof(SortableViewsHostColumns), projectInfosProvider.ViewsHostsSort) ? (SortableViewsHostColumns)projectInfosProvider.ViewsHostsSort : SortableViewsHostColumns.NameAndStatus;
            IsSortASC = projectInfosProvider.ViewsHostsIsSortAsc;
            IsViewsHostCompleted = projectInfosProvider.IsShownViewsHostTab;
        }
        public void LocateViewsHost(IViewsHost viewsHost)
        {
            if (viewsHost == null) return;
            // Saves preferences and closes before the workspace selects the host.
            SaveClose();
            IWorkspace workspace = IoC.Get<IWorkspace>();
            workspace.SelectViewsHostInWorkspace(viewsHost);
        }
        /// <summary>
        /// Writes the current exclusion, sort and tab state to the project infos before closing;
        /// Loaded reads the same values back.
        /// </summary>
        public void SaveClose()
        {
            IProvideProjectInfos fw = IoC.Get<IProvideProjectInfos>();
            fw.ExcludeLocalHost = ExcludeLocalHost;
            fw.ViewsHostsSort = (int)CurrentSort;
            fw.ViewsHostsIsSortAsc = IsSortASC;
            fw.IsShownViewsHostTab = IsViewsHostCompleted;
            CloseWindow();
        }
        /// <summary>
        /// Clicking a host that is already preferred clears its Preferred flag. Otherwise the host
        /// is un-excluded and made preferred, and every other listed host loses Preferred, so after
        /// this call at most one listed host is preferred. The local row has no host and is
        /// skipped.
        /// </summary>
        public void SetPreferred(ViewsHostWrapper viewsHostWrapper)
        {
            if (viewsHostWrapper?.ViewsHost == null) return;
            if (viewsHostWrapper.ViewsHost.Preferred.EditableState)
            {
                viewsHostWrapper.ViewsHost.Preferred.EditableState = false;
                return;
            }

            viewsHostWrapper.ViewsHost.Excluded.EditableState = false;
            viewsHostWrapper.ViewsHost.Preferred.EditableState = true;
            var otherViewsHost = m_viewsHosts.Where(s => s != viewsHostWrapper && s.ViewsHost != null);

            foreach (ViewsHostWrapper hostWrapper in otherViewsHost)
            {
                hostWrapper.ViewsHost.Preferred.EditableState = false;
            }
        }
        /// <summary>
        /// Choosing the current column flips the direction, while a new column starts ascending.
        /// For example, NameAndStatus ascending becomes descending on a second click.
        /// </summary>
        public void SortByColumn(SortableViewsHostColumns newColumnSort)
        {
            if (CurrentSort == newColumnSort)
            {
                IsSortASC = !IsSortASC;
                return;
            }
            CurrentSort = newColumnSort;
            IsSortASC = true;
        }
        /// <summary>
        /// Shows the undeploy confirmation only for the local row; UndoUndeployLocalhost hides it
        /// again.
        /// </summary>
        public void UndeployLocalhost(IViewsHost viewsHost)
        {
            if (viewsHost == null) ConfirmUndeploy = true;
        }
        public void UndoUndeployLocalhost(IViewsHost viewsHost)
        {
            if (viewsHost == null) ConfirmUndeploy = false;
        }
        #endregion
    }
}
