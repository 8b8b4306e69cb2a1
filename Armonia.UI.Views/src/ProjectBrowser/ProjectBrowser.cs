/*
 * Provides a browser over cloud project folders and a bin, shown through dependency properties
 * that the XAML binds to. On load it opens the root folder, subscribes to the manager's
 * Synchronized event and starts a periodic structure refresh; on unload it unsubscribes and stops
 * the timer. Mouse handlers turn single clicks into selection and double clicks into folder
 * navigation or a routed project event. Button handlers call the shared CloudProjectsManager for
 * folder creation, deletion, restore and offline pinning, with OperationInProgress raised around
 * each awaited call. Changing OpenedFolder also sets SelectedItem, and the cloud and bin flags
 * switch each other off.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Armonia.UI.ViewModels.Enum;
using Caliburn.Micro;
using DalroVio.Audio.Projects.Cloud;
using DalroVio.Audio.Projects.Cloud.Models;
using DalroVio.Audio.Windows.ViewModels;
using DalroVio.Controls;
using DalroVio.Controls.Interfaces;
using DalroVio.Windows;
using Execute = Caliburn.Micro.Execute;

namespace Armonia.UI.Views.ProjectBrowser
{
    /// <summary>
    /// Interaction logic for ProjectBrowser.xaml
    /// </summary>
    public partial class ProjectBrowser
    {
        /// <summary>
        /// Resolved once through the IoC container when the type is initialised, so every browser
        /// instance exposes the same provider via LoggedUserProvider.
        /// </summary>
        private static readonly ILoggedUserProvider m_loggedUserProvider = IoC.Get<ILoggedUserProvider>();
        /// <summary>
        /// When set to true, the change callback clears IsBinSelected and opens the root folder;
        /// setting it to false does not navigate.
        /// </summary>
        public static readonly DependencyProperty IsCloudSelectedProperty = DependencyProperty.Register("IsCloudSelected", typeof(bool), typeof(ProjectBrowser), new PropertyMetadata(false, OnIsCloudSelectedChanged));
        public static readonly DependencyProperty LocalButtonCommandProperty = DependencyProperty.Register("LocalButtonCommand", typeof(ICommand), typeof(ProjectBrowser), new PropertyMetadata(null));
        public static readonly DependencyProperty OpenedFolderProperty = DependencyProperty.Register("OpenedFolder", typeof(CloudFolderViewModel), typeof(ProjectBrowser), new PropertyMetadata(null, OnOpenedFolderChanged));
        /// <summary>
        /// When set to true, the change callback clears IsCloudSelected and opens the bin folder;
        /// setting it to false does not navigate.
        /// </summary>
        public static readonly DependencyProperty IsBinSelectedProperty = DependencyProperty.Register("IsBinSelected", typeof(bool), typeof(ProjectBrowser), new PropertyMetadata(false, OnIsBinSelectedChanged));
        /// <summary>
        /// Set to true for the duration of each awaited manager call in the click handlers below.
        /// </summary>
        public static readonly DependencyProperty OperationInProgressProperty = DependencyProperty.Register("OperationInProgress", typeof(bool), typeof(ProjectBrowser), new PropertyMetadata(false));
        /// <summary>
        /// Direct routing means the event is raised only on this control, so listeners must attach
        /// to the browser itself through ProjectItemDoubleClicked.
        /// </summary>
        public static readonly RoutedEvent ProjectItemDoubleClickedEvent = EventManager.RegisterRoutedEvent("ProjectItemDoubleClicked", RoutingStrategy.Direct, typeof(ProjectItemDoubleClickedHandler), typeof(ProjectBrowser));
        /// <summary>
        /// Binds two-way by default, so selection changes made here by clicks, navigation or
        /// synchronisation flow back to a bound view model.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(CloudBaseItemViewModel), typeof(ProjectBrowser), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty ShowBinProperty = DependencyProperty.Register("ShowBin", typeof(bool), typeof(ProjectBrowser), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowLocalButtonProperty = DependencyProperty.Register("ShowLocalButton", typeof(bool), typeof(ProjectBrowser), new PropertyMetadata(true));
        public static readonly DependencyProperty SortAscProperty = DependencyProperty.Register("SortAsc", typeof(bool), typeof(ProjectBrowser), new PropertyMetadata(true));
        /// <summary>
        /// Sort buttons switch between the modes of this property; SortAsc gives the direction
        /// within the current mode.
        /// </summary>
        public static readonly DependencyProperty SortModeProperty = DependencyProperty.Register("SortMode", typeof(SortableCloudProjects), typeof(ProjectBrowser), new PropertyMetadata(SortableCloudProjects.ByName));

        /// <summary>
        /// Created without a due time, so it does not fire until OnLoaded starts it.
        /// </summary>
        private readonly Timer m_refreshTrigger;

        public event ProjectItemDoubleClickedHandler ProjectItemDoubleClicked
        {
            add { AddHandler(ProjectItemDoubleClickedEvent, value); }
            remove { RemoveHandler(ProjectItemDoubleClickedEvent, value); }
        }

        public bool IsBinSelected
        {
            get { return (bool)GetValue(IsBinSelectedProperty); }
            set { SetValue(IsBinSelectedProperty, value); }
        }

        public bool ShowBin
        {
            get { return (bool)GetValue(ShowBinProperty); }
            set { SetValue(ShowBinProperty, value); }
        }

        public ICommand LocalButtonCommand
        {
            get { return (ICommand)GetValue(LocalButtonCommandProperty); }
            set { SetValue(LocalButtonCommandProperty, value); }
        }

        public bool ShowLocalButton
        {
            get { return (bool)GetValue(ShowLocalButtonProperty); }
            set { SetValue(ShowLocalButtonProperty, value); }
        }

        public bool IsCloudSelected
        {
            get { return (bool)GetValue(IsCloudSelectedProperty); }
            set { SetValue(IsCloudSelectedProperty, value); }
        }

        public CloudFolderViewModel OpenedFolder
        {
            get { return (CloudFolderViewModel)GetValue(OpenedFolderProperty); }
            set { SetValue(OpenedFolderProperty, value); }
        }

        public CloudBaseItemViewModel SelectedItem
        {
            get { return (CloudBaseItemViewModel)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public SortableCloudProjects SortMode
        {
            get { return (SortableCloudProjects)GetValue(SortModeProperty); }
            set { SetValue(SortModeProperty, value); }
        }

        public bool SortAsc
        {
            get { return (bool)GetValue(SortAscProperty); }
            set { SetValue(SortAscProperty, value); }
        }

        public bool OperationInProgress
        {
            get { return (bool)GetValue(OperationInProgressProperty); }
            set { SetValue(OperationInProgressProperty, value); }
        }

        public ILoggedUserProvider LoggedUserProvider
        {
            get { return m_loggedUserProvider; }
        }

        public ProjectBrowser()
        {
            InitializeComponent();

            // The callback runs on a thread-pool thread and only calls the manager, touching no
            // dependency properties of this control.
            m_refreshTrigger = new Timer(x =>
            {
                CloudProjectsManager.Istance.LazyRefreshStructure();
            });
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing stops the static manager from holding a reference to this control
            // after it leaves the tree.
            CloudProjectsManager.Istance.Synchronized -= CloudProjectsManager_Synchronized;
            // Stops further callbacks without disposing, so a later Loaded can restart the same
            // timer.
            m_refreshTrigger.Change(Timeout.Infinite, Timeout.Infinite);
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each load resets navigation to the root folder, discarding any folder opened before
            // an unload.
            OpenedFolder = CloudProjectsManagerViewModel.Instance.RootFolder;
            CloudProjectsManager.Istance.Synchronized += CloudProjectsManager_Synchronized;
            // Triggers a refresh at once, then every 61 seconds while the control stays loaded.
            m_refreshTrigger.Change(0, 61 * 1000);
        }
        private void CloudProjectsManager_Synchronized(object sender, EventArgs e)
        {
            // The event may arrive off the UI thread, and dependency properties must be set on the
            // dispatcher thread, so the work is marshalled there.
            Execute.OnUIThread(() =>
            {
                // The root and bin folder view models are left as they are; any other opened
                // folder is looked up again by ID in the refreshed tree.
                if (OpenedFolder != null && OpenedFolder != CloudProjectsManagerViewModel.Instance.RootFolder && OpenedFolder != CloudProjectsManagerViewModel.Instance.BinFolder)
                {
                    var guid = OpenedFolder.GetModel().ID;
                    // Tries the root tree, then the bin tree, and falls back to the root folder
                    // when the folder no longer exists in either.
                    OpenedFolder =
                        CloudProjectsManagerViewModel.Instance.RootFolder.Find<CloudFolderViewModel>(guid) ??
                        CloudProjectsManagerViewModel.Instance.BinFolder.Find<CloudFolderViewModel>(guid) ??
                        CloudProjectsManagerViewModel.Instance.RootFolder;
                }

                // Runs after OnOpenedFolderChanged has selected the folder, so synchronisation
                // always ends with nothing selected.
                SelectedItem = null;
            });
        }
        private void Item_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement fe && fe.DataContext is CloudBaseItemViewModel item)
            {
                // Clicks coming from a toggle button or drop-down inside the item are left to that
                // control, neither selecting nor opening the item.
                if (e.Source is System.Windows.Controls.Primitives.ToggleButton || e.Source is DropDownControl)
                {
                    return;
                }

                // ClickCount is 1 on the first press and 2 or more on a double click; a double
                // click opens a folder or raises the project event.
                if (e.ClickCount < 2)
                {
                    SelectedItem = item;
                }
                else
                {
                    if (item is CloudFolderViewModel c)
                    {
                        OpenedFolder = c;
                    }
                    else if (item is CloudProjectViewModel p)
                    {
                        RaiseEvent(new ProjectItemDoubleClickedArgs(p));
                    }
                }
            }
        }

        private void FolderNav_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only double clicks navigate; single clicks on navigation elements are ignored.
            if (e.ClickCount < 2)
            {
                return;
            }

            if (sender is FrameworkElement fe)
            {
                // A DataContext that is not a folder view model sets OpenedFolder to null.
                OpenedFolder = fe.DataContext as CloudFolderViewModel;
            }                
        }

        /// <summary>
        /// Builds a name not yet used by an item of the given folder, or of the root folder when it
        /// is null. The base name is tried first, then with " (1)", " (2)" and so on; if the base
        /// name and its " (1)" form exist, the loop checks both, then returns the " (2)" form.
        /// </summary>
        private static string getFolderName(Folder f)
        {
            var text = "";
            var folderName = $"New Folder{text}";
            // The item list is copied once, and every candidate is compared against it
            // case-insensitively.
            var list = (f ?? CloudProjectsManager.Istance.RootFolder).Items.ToList();
            for (var index = 0; list.FirstOrDefault(p => string.Equals(p.Name, folderName, StringComparison.InvariantCultureIgnoreCase)) != null;)
                folderName = $"New Folder{text} ({++index})";
            return folderName;
        }

        private async void AddFolder_OnClick(object sender, RoutedEventArgs e)
        {
            // With no opened folder the parent model is null, and getFolderName then picks a name
            // unused in the root folder.
            var folderModel = OpenedFolder?.GetModel();
            OperationInProgress = true;
            await CloudProjectsManager.Istance.AddFolder(folderModel, getFolderName(folderModel));
            OperationInProgress = false;
        }
        private void RenameButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn && btn.CommandParameter is TextBox tb)
            {
                // Closes the popup holding the rename button so the text box beneath can take
                // keyboard focus.
                var popup = DalroVio.Windows.VisualTreeHelper.FindParent<Popup>(btn);
                if (popup != null)
                    popup.IsOpen = false;
                // The text box stays editable until it loses focus, when TbName_OnLostFocus makes
                // it read-only again.
                tb.IsReadOnly = false;
                tb.Focus();
                tb.SelectAll();
            }
        }
        private async void KeepOfflineButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement fe))
            {
                return;
            }

            if (!(fe.DataContext is CloudProjectViewModel item))
            {
                return;
            }

            OperationInProgress = true;
            var model = item.GetModel();
            // Toggles the project's offline state: offline projects are cleared, others are marked
            // to keep offline.
            if (model.IsOffline)
                await CloudProjectsManager.Istance.ClearKeepOffline(model.ID);
            else
                await CloudProjectsManager.Istance.KeepOffline(model.ID);
            OperationInProgress = false;
        }
        private void TbName_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox tb)
            {
                tb.IsReadOnly = true;
            }
        }
        private void SortByNameButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Clicking the active sort mode flips the direction; choosing another mode starts it
            // ascending.
            if (SortMode == SortableCloudProjects.ByName)
            {
                SortAsc = !SortAsc;
            }
            else
            {
                SortMode = SortableCloudProjects.ByName;
                SortAsc = true;
            }
        }
        private void SortByDateButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (SortMode == SortableCloudProjects.ByDate)
            {
                SortAsc = !SortAsc;
            }
            else
            {
                SortMode = SortableCloudProjects.ByDate;
                SortAsc = true;
            }
        }
        private void DeleteButtonClick(object sender, RoutedEventArgs e)
        {
            // The delete button only opens the confirmation popup passed as its CommandParameter;
            // deletion happens in InnerPopup_OnConfirmPressed.
            if (sender is Button btn && btn.CommandParameter is Popup popup)
            {
                popup.IsOpen = true;
            }
        }
        private async void InnerPopup_OnConfirmPressed(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            if (!(element.DataContext is CloudBaseItemViewModel item))
            {
                return;
            }

            // The item is deleted before its popup is closed, so the popup stays open until the
            // manager call completes.
            OperationInProgress = true;
            await CloudProjectsManager.Istance.Delete(item.GetModel());
            OperationInProgress = false;

            var popup = VisualTreeHelper.FindParent<Popup>(element);
            if (popup != null)
                popup.IsOpen = false;
            // The deleted item is no longer a valid selection, so selection is cleared.
            SelectedItem = null;
        }

        private void InnerPopup_OnCancelPressed(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            // Cancel only closes the confirmation popup and leaves the item and selection
            // unchanged.
            var popup = VisualTreeHelper.FindParent<Popup>(element);
            if (popup != null)
                popup.IsOpen = false;
        }

        private async void RestoreButtonClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            if (!(element.DataContext is CloudBaseItemViewModel item))
            {
                return;
            }

            OperationInProgress = true;
            await CloudProjectsManager.Istance.Restore(item.GetModel());
            OperationInProgress = false;
        }

        private async void NewSubFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            if (!(element.DataContext is CloudFolderViewModel item))
            {
                return;
            }

            // Unlike AddFolder_OnClick, the parent here is the folder under the button, not the
            // opened folder.
            OperationInProgress = true;
            var folderModel = item.GetModel();
            await CloudProjectsManager.Istance.AddFolder(folderModel, getFolderName(folderModel));
            OperationInProgress = false;
        }

        private static void OnIsBinSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var changed = (bool)e.NewValue;

            if (!changed)
            {
                return;
            }

            var browser = (ProjectBrowser)d;

            browser.IsCloudSelected = false;

            browser.OpenedFolder = CloudProjectsManagerViewModel.Instance.BinFolder;
        }

        private static void OnIsCloudSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var changed = (bool)e.NewValue;

            if (!changed)
            {
                return;
            }

            var browser = (ProjectBrowser)d;

            browser.IsBinSelected = false;

            browser.OpenedFolder = CloudProjectsManagerViewModel.Instance.RootFolder;
        }

        private static void OnOpenedFolderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = (ProjectBrowser)d;
            // Opening a folder also selects it, so a null folder clears the selection.
            browser.SelectedItem = (CloudFolderViewModel)e.NewValue;
        }

        ~ProjectBrowser()
        {
            // The finalizer releases the timer if the control is collected; the null check covers
            // a constructor that failed before the timer was created.
            m_refreshTrigger?.Dispose();
        }
        /// <summary>
        /// Carries the double-clicked project to ProjectItemDoubleClicked handlers, with the routed
        /// event already set by the base constructor.
        /// </summary>
        public class ProjectItemDoubleClickedArgs : RoutedEventArgs
        {
            public CloudProjectViewModel Project { get; }

            public ProjectItemDoubleClickedArgs(CloudProjectViewModel project) : base(ProjectItemDoubleClickedEvent)
            {
                this.Project = project;
            }
        }
        public delegate void ProjectItemDoubleClickedHandler(object sender, ProjectItemDoubleClickedArgs args);
    }
}
