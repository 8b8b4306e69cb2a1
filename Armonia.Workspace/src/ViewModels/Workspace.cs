using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Shell;
using Armonia.UI.Workspace;
using Armonia.Workspace.Enums;
using Armonia.Workspace.States;
using Caliburn.Micro;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.ComponentModel;
using DalroVio.Controls.Interfaces;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Windows.Rooms;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using Armonia.Workspace.Controls;
using DalroVio.Collections.ObjectModel;
using DalroVio.MVVM.Windows.Collections.Advanced;
using System.Windows.Input;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.MVVM;
using DalroVio.Windows.Input;
using Armonia.UI.OfflineObjFinder;
using System.Windows.Controls;
using IProvideProjectMode = DalroVio.Audio.Entities.Interfaces.IProvideProjectMode;
using ProjectMode = DalroVio.Audio.Entities.Enums.ProjectMode;

namespace Armonia.Workspace.ViewModels
{
    /// <summary>
    /// The workspace main view model: the shell pane that shows the amplifier and speaker columns the states and
    /// rubber bands work on, and conducts the workspace panes (navigators, entity details).
    /// It holds the view mode (which columns are shown) and whether the active state may choose it.
    /// </summary>
    public partial class Workspace : ShellConductorPane<IWorkspacePane>, IWorkspace, ISelectionHolderProvider, IProvideRoomsManagers
    {
        private WorkspaceViewMode m_viewMode = WorkspaceViewMode.DualView;
        private bool m_isAutomaticViewModeEnabled;
        private BaseWorkspaceState m_workspaceState;
        private bool m_isChangingSection;
        private IWsMatchPlugin m_matchPlugin;
        private IWorkspacePane m_interactiveTuningPlugin;
        private Background m_background;
        private WorkspaceEntityDetailsManger m_workspaceEntityDetailsManger;
        private readonly List<IWorkspacePane> m_activationHistory = new List<IWorkspacePane>();
        private RoomsNavigator m_speakerRooms;
        private RoomsNavigator m_ampliRooms;
        private SelectModeSelection m_pendingSelection;

        public Workspace()
            : base(null, true)
        {
            ActivationProcessed += Workspace_ActivationProcessed;
        }

        #region Events

        /// <summary>
        /// Raised before the workspace state or the active pane changes; a handler may cancel the change.
        /// </summary>
        public event EventHandler<PropertyChangingEventArgs<object>> PropertyChanging;

        /// <summary>
        /// Raised when a selection started with <see cref="SelectEntity{T}"/> ends: the chosen entities, or null when cancelled.
        /// </summary>
        public event EventHandler<List<IEntity>> OnExternalSelectionDone;

        /// <summary>
        /// Raised when the active state (the selection holder) changes.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<ISelectionHolder>> SelectionHolderChanged;

        #endregion

        #region Columns and selection

        /// <summary>
        /// The entities placed in the amplifier column.
        /// </summary>
        public BindableCollection<IEntity> AmplifiersEntities { get; } = new BindableCollection<IEntity>();

        /// <summary>
        /// The entities placed in the speaker column.
        /// </summary>
        public BindableCollection<IEntity> SpeakersEntities { get; } = new BindableCollection<IEntity>();

        /// <summary>
        /// The selected items of the active state that stand in the amplifier column.
        /// </summary>
        public BindableCollection<object> SelectedAmplifiers { get; } = new BindableCollection<object>();

        /// <summary>
        /// The selected items of the active state that stand in the speaker column.
        /// </summary>
        public BindableCollection<object> SelectedSpeakers { get; } = new BindableCollection<object>();

        /// <summary>
        /// The selected items of the active state that stand in neither column (groups, zones...).
        /// </summary>
        public BindableCollection<object> SelectedGlobal { get; } = new BindableCollection<object>();

        /// <summary>
        /// The active mode; the previous one is deactivated, the new one activated, and the selection
        /// lists follow the new one's selection. Listeners of <see cref="PropertyChanging"/> may refuse the change.
        /// </summary>
        public BaseWorkspaceState WorkspaceState
        {
            get { return m_workspaceState; }
            set
            {
                if (m_workspaceState == value)
                    return;
                if (WorkspacePanePropertyChanging(nameof(WorkspaceState), m_workspaceState, value))
                    return;
                var old = m_workspaceState;
                IsChangingSection = true;
                try
                {
                    if (m_workspaceState != null)
                    {
                        m_workspaceState.SelectedItemsChanged -= WorkspaceState_SelectedItemsChanged;
                        m_workspaceState.Deactivate(false);
                    }
                    m_workspaceState = value;
                    if (m_workspaceState != null)
                    {
                        m_workspaceState.SelectedItemsChanged += WorkspaceState_SelectedItemsChanged;
                        m_workspaceState.Activate();
                    }
                    UpdateSelections();
                    NotifyOfPropertyChange(nameof(WorkspaceState));
                    SelectionHolderChanged?.Invoke(this, new ValueChangedEventArgs<ISelectionHolder>(old, value));
                }
                finally
                {
                    IsChangingSection = false;
                }
            }
        }

        /// <summary>
        /// True while the amplifier and speaker columns are shown joined (the config input band's channel settings).
        /// </summary>
        public bool JoinedView
        {
            get { return m_joinedView; }
            set
            {
                if (m_joinedView == value)
                    return;
                m_joinedView = value;
                NotifyOfPropertyChange(nameof(JoinedView));
            }
        }

        private bool m_joinedView;

        /// <summary>
        /// True while the workspace passes from one state to another: the entities shown are not settled yet.
        /// </summary>
        public bool IsChangingSection
        {
            get { return m_isChangingSection; }
            private set
            {
                if (m_isChangingSection == value)
                    return;
                m_isChangingSection = value;
                NotifyOfPropertyChange(nameof(IsChangingSection));
            }
        }

        ISelectionHolder ISelectionHolderProvider.SelectionHolder => m_workspaceState;

        /// <summary>
        /// True when the active state has a selection.
        /// </summary>
        public bool IsSelectedItems
        {
            get { return m_workspaceState != null && m_workspaceState.SelectedItems.Count > 0; }
        }

        /// <summary>
        /// The positioned controls of the amplifier column, one per placed entity (made on first use; their WPF
        /// types load with them).
        /// </summary>
        public WrappedBindableCollection<IEntity, PositionAwareContentControl> AmplifiersItems => ColumnItems.Amplifiers;

        /// <summary>
        /// The positioned controls of the speaker column.
        /// </summary>
        public WrappedBindableCollection<IEntity, PositionAwareContentControl> SpeakersItems => ColumnItems.Speakers;

        private ContentItems ColumnItems => m_columnItems ?? (m_columnItems = new ContentItems(this));

        private ContentItems m_columnItems;

        /// <summary>
        /// The two columns' controls, each following its entity list through the workspace's control map.
        /// </summary>
        private sealed class ContentItems
        {
            public readonly WrappedBindableCollection<IEntity, PositionAwareContentControl> Amplifiers;
            public readonly WrappedBindableCollection<IEntity, PositionAwareContentControl> Speakers;

            public ContentItems(Workspace workspace)
            {
                Amplifiers = new WrappedBindableCollection<IEntity, PositionAwareContentControl>(new SimpleReadOnlyObservableCollection<IEntity>(workspace.AmplifiersEntities), WorkspaceContentControlsWrapper.Instance);
                Speakers = new WrappedBindableCollection<IEntity, PositionAwareContentControl>(new SimpleReadOnlyObservableCollection<IEntity>(workspace.SpeakersEntities), WorkspaceContentControlsWrapper.Instance);
            }
        }

        /// <summary>
        /// Every entity of both columns.
        /// </summary>
        public IEnumerable<IEntity> GetAllEntities()
        {
            return AmplifiersEntities.Merge(SpeakersEntities);
        }

        /// <summary>
        /// Clears the selection of the active state.
        /// </summary>
        public void ClearAllSelections()
        {
            m_workspaceState?.ClearSelectedItems();
        }

        private void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSelections();
        }

        /// <summary>
        /// Sorts the active state's selection into the amplifier, speaker and global lists.
        /// </summary>
        private void UpdateSelections()
        {
            var selected = m_workspaceState?.SelectedItems.ToList() ?? new List<object>();
            var amplifiers = selected.Where(x => x is IEntity entity && AmplifiersEntities.Contains(entity)).ToList();
            var speakers = selected.Where(x => x is IEntity entity && SpeakersEntities.Contains(entity)).ToList();
            var global = selected.Except(amplifiers).Except(speakers).ToList();
            Refill(SelectedAmplifiers, amplifiers);
            Refill(SelectedSpeakers, speakers);
            Refill(SelectedGlobal, global);
            NotifyOfPropertyChange(nameof(IsSelectedItems));
        }

        private static void Refill(BindableCollection<object> target, List<object> items)
        {
            if (target.SequenceEqual(items))
                return;
            target.Clear();
            target.AddRange(items);
        }

        /// <summary>
        /// Tells the listeners of <see cref="SelectedAmplifiers"/> that it changed, though its items may be the same
        /// (a mode whose templates read more than the list).
        /// </summary>
        public void ForceSelectedAmplifiersPropertyChange()
        {
            NotifyOfPropertyChange(nameof(SelectedAmplifiers));
        }

        /// <summary>
        /// Tells the listeners of <see cref="SelectedSpeakers"/> that it changed, though its items may be the same.
        /// </summary>
        public void ForceSelectedSpeakersPropertyChange()
        {
            NotifyOfPropertyChange(nameof(SelectedSpeakers));
        }

        /// <summary>
        /// A double click on an entity shown outside the columns (the global bar) goes to the active mode, as one
        /// in the columns does.
        /// </summary>
        public void OnEntityMouseDoubleClick(ContentControl entityControl, MouseButtonEventArgs args)
        {
            m_workspaceState?.OnEntityMouseDoubleClick(entityControl, args);
        }

        /// <summary>
        /// A left button press on an entity shown outside the columns goes to the active mode's rubber band.
        /// </summary>
        public void OnEntityPreviewMouseLeftButtonDown(ContentControl entityControl, MouseButtonEventArgs args)
        {
            m_workspaceState?.RubberBand?.OnEntityPreviewMouseLeftButtonDown(entityControl, args);
        }

        /// <summary>
        /// The mouse wheel over an entity shown outside the columns goes to the active mode's rubber band.
        /// </summary>
        public void OnEntityPreviewMouseWheel(ContentControl entityControl, MouseWheelEventArgs args)
        {
            m_workspaceState?.RubberBand?.OnEntityPreviewMouseWheel(entityControl, args);
        }

        /// <summary>
        /// Removes the entities selected in the active mode from the system, when the shell allows removing them all.
        /// </summary>
        public void DeleteSelectedItems()
        {
            var entities = m_workspaceState?.SelectedItems.OfType<IEntity>().ToList();
            if (entities == null || entities.Count == 0 || Shell == null || !Shell.CanRemoveEntities(entities))
                return;
            m_workspaceState.ClearSelectedItems();
            Shell.RemoveEntities(entities);
        }

        /// <summary>
        /// Mutes (<paramref name="mute"/> true) or unmutes every output mute the entities of the workspace offer, groups
        /// left out; a multi-component mute takes the value as its base state.
        /// </summary>
        public void ManageMute(bool mute)
        {
            foreach (var item in GetAllEntities().Where(x => !(x is DalroVio.Entities.Grouping.IGroup)).OfType<DalroVio.Audio.Common.Interfaces.IProvideWsMutes>())
            {
                foreach (var wsMutes in item.SupportedMutes)
                {
                    if (wsMutes.ProvideOutMute is DalroVio.Entities.Components.Generic.IEditableMultiComponent<bool> multiCompBool)
                        multiCompBool.BaseEditableState = mute;
                    else if (wsMutes.ProvideOutMute != null)
                        wsMutes.ProvideOutMute.EditableState = mute;
                }
            }
        }

        #endregion

        #region Adding decorations and controls

        /// <summary>
        /// Adds an image to the amplifier column, or to the speaker column with <paramref name="speakerSide"/>.
        /// </summary>
        public void AddImage(bool speakerSide)
        {
            IoC.Get<IOfflineObjectFinder>().AddImage(entity => placeOnSide(entity, speakerSide));
        }

        /// <summary>
        /// Adds a note to the amplifier column, or to the speaker column with <paramref name="speakerSide"/>.
        /// </summary>
        public void AddNote(bool speakerSide)
        {
            IoC.Get<IOfflineObjectFinder>().AddNote(entity => placeOnSide(entity, speakerSide));
        }

        /// <summary>
        /// Adds a standalone views host to the amplifier column, or to the speaker column with <paramref name="speakerSide"/>.
        /// </summary>
        public void AddViewHostStandalone(bool speakerSide)
        {
            IoC.Get<IOfflineObjectFinder>().AddViewHostStandalone(entity => placeOnSide(entity, speakerSide));
        }

        public void AddSceneSelector()
        {
            IoC.Get<IOfflineObjectFinder>().AddSceneSelector();
        }

        public void AddSourceSelector()
        {
            IoC.Get<IOfflineObjectFinder>().AddSourceSelector();
        }

        /// <summary>
        /// Puts an entity that may stand on either side on the asked one, before it is added; the add goes on.
        /// </summary>
        private static bool placeOnSide(IEntity entity, bool speakerSide)
        {
            switch (entity)
            {
                case ISupportBothWorkspaceSides bothSides:
                    bothSides.IsSpeakerSide = speakerSide;
                    break;
                case IGraphicComponentEntity graphicComponent:
                    graphicComponent.IsSpeakerSide = speakerSide;
                    break;
            }
            return true;
        }

        #endregion

        #region View mode

        /// <summary>
        /// The columns shown: amplifiers, speakers or both side by side.
        /// </summary>
        public WorkspaceViewMode ViewMode
        {
            get { return m_viewMode; }
            set
            {
                if (m_viewMode == value)
                    return;
                m_viewMode = value;
                NotifyOfPropertyChange(nameof(ViewMode));
            }
        }

        /// <summary>
        /// True when the active workspace state may set <see cref="ViewMode"/> by itself.
        /// </summary>
        public bool IsAutomaticViewModeEnabled
        {
            get { return m_isAutomaticViewModeEnabled; }
            set
            {
                if (m_isAutomaticViewModeEnabled == value)
                    return;
                m_isAutomaticViewModeEnabled = value;
                NotifyOfPropertyChange(nameof(IsAutomaticViewModeEnabled));
            }
        }

        #endregion

        /// <summary>
        /// True when <paramref name="entity"/> stands in the speaker column: speakers, and the entities placed on
        /// either side (notes, images) that were put on the speaker side.
        /// </summary>
        public static bool IsSpeakerSide(IEntity entity)
        {
            switch (entity)
            {
                case ISupportBothWorkspaceSides bothSides:
                    return bothSides.IsSpeakerSide;
                case IGraphicComponentEntity graphicComponent:
                    return graphicComponent.IsSpeakerSide;
                case ISpeaker _:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A short hint the active mode shows about what the next click does (empty: none).
        /// </summary>
        public string Hint
        {
            get { return m_hint; }
            set
            {
                if (m_hint == value)
                    return;
                m_hint = value;
                NotifyOfPropertyChange(nameof(Hint));
            }
        }

        private string m_hint = string.Empty;

        #region Project mode

        /// <summary>
        /// True when the project is an installation (the project mode the workspace plug-in keeps); the toolbar
        /// and the speaker panel offer their installation choices then. Its change is told while the workspace is
        /// active.
        /// </summary>
        public bool IsInstallMode => m_projectModeProvider?.ProjectMode == ProjectMode.Installation;

        private IProvideProjectMode m_projectModeProvider;

        protected override void OnActivate()
        {
            base.OnActivate();
            // The tool bar (the modes) is made on the first activation; it reads the project mode again when it changes.
            ensureWorkspaceToolBar();
            followSelectedRooms();
            var provider = IoC.Get<IProvideProjectMode>();
            if (provider == m_projectModeProvider)
                return;
            if (m_projectModeProvider != null)
                m_projectModeProvider.ProjectModeChanged -= ProjectModeProvider_ProjectModeChanged;
            m_projectModeProvider = provider;
            if (m_projectModeProvider != null)
                m_projectModeProvider.ProjectModeChanged += ProjectModeProvider_ProjectModeChanged;
            NotifyOfPropertyChange(nameof(IsInstallMode));
        }

        private void ProjectModeProvider_ProjectModeChanged(object sender, EventArgs e)
        {
            NotifyOfPropertyChange(nameof(IsInstallMode));
        }

        #endregion

        #region Active view model

        /// <summary>
        /// The view model shown over the columns (an equalizer editor, an inspector) until another replaces it:
        /// the one it replaces is deactivated and closed, the new one activated.
        /// </summary>
        public object ActiveViewModel
        {
            get { return m_activeViewModel; }
            set
            {
                if (m_activeViewModel == value)
                    return;
                var old = m_activeViewModel;
                m_activeViewModel = value;
                (old as IDeactivate)?.Deactivate(true);
                (value as IActivate)?.Activate();
                NotifyOfPropertyChange(nameof(ActiveViewModel));
            }
        }

        private object m_activeViewModel;

        /// <summary>
        /// Shows the equalizer given as parameter over the columns, through its view model.
        /// </summary>
        public ICommand ShowEqualizer => m_showEqualizer ?? (m_showEqualizer = new DelegateCommand<IViewModelable>(showEqualizer));

        private ICommand m_showEqualizer;

        private void showEqualizer(IViewModelable equalizer)
        {
            if (equalizer == null)
                return;
            ActiveViewModel = ViewModelManager.GetViewModel<EqualizerViewModel>(equalizer);
        }

        #endregion

        #region Background

        /// <summary>
        /// The background settings, made on first use (their WPF types load with them).
        /// </summary>
        private Background BackgroundSettings => m_background ?? (m_background = new Background());

        /// <summary>
        /// The image drawn behind the workspace (empty: none).
        /// </summary>
        public string BackgroundImagePath
        {
            get { return BackgroundSettings.ImagePath; }
            set
            {
                if (BackgroundSettings.ImagePath == value)
                    return;
                BackgroundSettings.ImagePath = value;
                NotifyOfPropertyChange(nameof(BackgroundImagePath));
            }
        }

        public double BackgroundImageOpacity
        {
            get { return BackgroundSettings.ImageOpacity; }
            set
            {
                if (BackgroundSettings.ImageOpacity == value)
                    return;
                BackgroundSettings.ImageOpacity = value;
                NotifyOfPropertyChange(nameof(BackgroundImageOpacity));
            }
        }

        public bool BackgroundImageVisible
        {
            get { return BackgroundSettings.ImageVisible; }
            set
            {
                if (BackgroundSettings.ImageVisible == value)
                    return;
                BackgroundSettings.ImageVisible = value;
                NotifyOfPropertyChange(nameof(BackgroundImageVisible));
            }
        }

        public Stretch BackgroundImageStretch
        {
            get { return BackgroundSettings.ImageStretch; }
            set
            {
                if (BackgroundSettings.ImageStretch == value)
                    return;
                BackgroundSettings.ImageStretch = value;
                NotifyOfPropertyChange(nameof(BackgroundImageStretch));
            }
        }

        public Color BackgroundColor
        {
            get { return BackgroundSettings.Color; }
            set
            {
                if (BackgroundSettings.Color == value)
                    return;
                BackgroundSettings.Color = value;
                NotifyOfPropertyChange(nameof(BackgroundColor));
            }
        }

        private sealed class Background
        {
            public string ImagePath = string.Empty;
            public double ImageOpacity = 1.0;
            public bool ImageVisible;
            public Stretch ImageStretch = Stretch.Uniform;
            public Color Color;
        }

        #endregion

        #region Rooms

        /// <summary>
        /// The rooms of the speaker column and the room shown there (made on first use).
        /// </summary>
        public RoomsNavigator SpeakerRooms => m_speakerRooms ?? (m_speakerRooms = new RoomsNavigator(this, RoomType.Speaker));

        /// <summary>
        /// The rooms of the amplifier column and the room shown there (made on first use).
        /// </summary>
        public RoomsNavigator AmpliRooms => m_ampliRooms ?? (m_ampliRooms = new RoomsNavigator(this, RoomType.Amp));

        /// <summary>
        /// The name the rooms navigator shows for this desktop workspace.
        /// </summary>
        public string WorkspaceName => DisplayName;

        /// <summary>
        /// The root rooms of both sides as the rooms navigator shows them (made on first use).
        /// </summary>
        public DalroVio.MVVM.Windows.Collections.ReadOnlyBindableCollection<RoomsNavigatorItem> RootRooms =>
            m_rootRooms ?? (m_rootRooms = new DalroVio.MVVM.Windows.Collections.ReadOnlyBindableCollection<RoomsNavigatorItem>((DalroVio.Collections.ObjectModel.IObservableCollection<RoomsNavigatorItem>)new WorkspaceRootRooms(AmpliRooms.RoomsManager, SpeakerRooms.RoomsManager)));

        private DalroVio.MVVM.Windows.Collections.ReadOnlyBindableCollection<RoomsNavigatorItem> m_rootRooms;

        public IEnumerable<RoomsManager> GetRoomsManagers()
        {
            yield return SpeakerRooms.RoomsManager;
            yield return AmpliRooms.RoomsManager;
        }

        /// <summary>
        /// From the first activation on, each column holds the entities of the room its rooms navigator shows, and
        /// follows that room's changes.
        /// </summary>
        private void followSelectedRooms()
        {
            if (m_followingRooms)
                return;
            m_followingRooms = true;
            followSelectedRoom(AmpliRooms, AmplifiersEntities);
            followSelectedRoom(SpeakerRooms, SpeakersEntities);
        }

        private bool m_followingRooms;

        private static void followSelectedRoom(RoomsNavigator navigator, BindableCollection<IEntity> column)
        {
            INotifyCollectionChanged shown = null;
            NotifyCollectionChangedEventHandler roomItemsChanged = (sender, e) => refillColumn(column, navigator.SelectedRoom);
            EventHandler<EventArgs> roomChanged = (sender, e) =>
            {
                if (shown != null)
                    shown.CollectionChanged -= roomItemsChanged;
                shown = navigator.SelectedRoom?.GetItems() as INotifyCollectionChanged;
                if (shown != null)
                    shown.CollectionChanged += roomItemsChanged;
                refillColumn(column, navigator.SelectedRoom);
            };
            navigator.SelectedRoomChanged += roomChanged;
            roomChanged(navigator, EventArgs.Empty);
        }

        private static void refillColumn(BindableCollection<IEntity> column, Room room)
        {
            var entities = room == null ? new List<IEntity>() : room.GetItems().OfType<IEntity>().ToList();
            if (column.SequenceEqual(entities))
                return;
            column.Clear();
            column.AddRange(entities);
        }

        #endregion

        #region Status

        private const string SPEAKER_ROOMS_KEY = "SpeakerRooms";
        private const string AMPLI_ROOMS_KEY = "AmpliRooms";
        private const string LAYOUT_KEY = "Layout";

        /// <summary>
        /// The workspace's part of a project: its rooms (with the entities placed in them) and the layout of the
        /// entities' controls; its id is the workspace plug-in's, under which the project stores it.
        /// </summary>
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.Normal)
        {
            var status = new BaseStatus { Id = WorkspacePlugin.PLUGIN_GUID };
            status.Registry[SPEAKER_ROOMS_KEY] = SpeakerRooms.RoomsManager.GetStatus(operation);
            status.Registry[AMPLI_ROOMS_KEY] = AmpliRooms.RoomsManager.GetStatus(operation);
            status.Registry[LAYOUT_KEY] = WorkspaceContentControlsWrapper.Instance.GetStatus(operation);
            return status;
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Normal)
        {
            if (status == null)
                return;
            if (status.Registry.TryGetValue(SPEAKER_ROOMS_KEY, out var speakerRooms) && speakerRooms is BaseStatus speakerRoomsStatus)
                SpeakerRooms.RoomsManager.SetStatus(speakerRoomsStatus, operation);
            if (status.Registry.TryGetValue(AMPLI_ROOMS_KEY, out var ampliRooms) && ampliRooms is BaseStatus ampliRoomsStatus)
                AmpliRooms.RoomsManager.SetStatus(ampliRoomsStatus, operation);
            if (status.Registry.TryGetValue(LAYOUT_KEY, out var layout) && layout is BaseStatus layoutStatus)
                WorkspaceContentControlsWrapper.Instance.SetStatus(layoutStatus, operation);
        }

        /// <summary>
        /// Loads the rooms of a template or an imported project, whose entities got the new ids of <paramref name="newGuidsMap"/>.
        /// </summary>
        public void PrepareStatus(IReadOnlyDictionary<string, string> newGuidsMap, BaseStatus status, bool resetActualSystem = true)
        {
            if (status == null)
                return;
            if (status.Registry.TryGetValue(SPEAKER_ROOMS_KEY, out var speakerRooms) && speakerRooms is BaseStatus speakerRoomsStatus)
                SpeakerRooms.RoomsManager.PrepareStatus(newGuidsMap, speakerRoomsStatus, resetActualSystem);
            if (status.Registry.TryGetValue(AMPLI_ROOMS_KEY, out var ampliRooms) && ampliRooms is BaseStatus ampliRoomsStatus)
                AmpliRooms.RoomsManager.PrepareStatus(newGuidsMap, ampliRoomsStatus, resetActualSystem);
        }

        #endregion

        #region Shell and panes

        /// <summary>
        /// The shell the workspace stands in.
        /// </summary>
        public IShell Shell => Parent ?? IoC.Get<IShell>();

        /// <summary>
        /// The workspace panes (navigators, entity details).
        /// </summary>
        public BindableCollection<IWorkspacePane> Panes => Items;

        /// <summary>
        /// Keeps the entity details panes for the shell's details tab.
        /// </summary>
        public WorkspaceEntityDetailsManger WorkspaceEntityDetailsManger
            => m_workspaceEntityDetailsManger ?? (m_workspaceEntityDetailsManger = new WorkspaceEntityDetailsManger(this));

        public IWsMatchPlugin MatchPlugin
        {
            get { return m_matchPlugin; }
            set
            {
                if (m_matchPlugin == value)
                    return;
                m_matchPlugin = value;
                NotifyOfPropertyChange(nameof(MatchPlugin));
            }
        }

        public IWorkspacePane InteractiveTuningPlugin
        {
            get { return m_interactiveTuningPlugin; }
            set
            {
                if (m_interactiveTuningPlugin == value)
                    return;
                m_interactiveTuningPlugin = value;
                NotifyOfPropertyChange(nameof(InteractiveTuningPlugin));
            }
        }

        /// <summary>
        /// Up to <paramref name="count"/> panes of the workspace, the last activated first.
        /// </summary>
        public List<IWorkspacePane> GetLastActivatedPanes(int count)
        {
            return m_activationHistory.Where(x => Items.Contains(x)).Take(count).ToList();
        }

        private void Workspace_ActivationProcessed(object sender, ActivationProcessedEventArgs e)
        {
            if (!e.Success || !(e.Item is IWorkspacePane pane))
                return;
            m_activationHistory.Remove(pane);
            m_activationHistory.Insert(0, pane);
        }

        public bool WorkspacePanePropertyChanging(string propertyName)
        {
            return WorkspacePanePropertyChanging(propertyName, null, null);
        }

        /// <summary>
        /// Tells the listeners of <see cref="PropertyChanging"/>; true when one of them cancels the change.
        /// </summary>
        private bool WorkspacePanePropertyChanging(string propertyName, object oldValue, object newValue)
        {
            var handler = PropertyChanging;
            if (handler == null)
                return false;
            var args = new PropertyChangingEventArgs<object>(propertyName, oldValue, newValue);
            handler(this, args);
            return args.Cancel;
        }

        #endregion

        #region Selection requested from outside

        /// <summary>
        /// Shows the workspace with <paramref name="entity"/> as the active state's selection.
        /// </summary>
        public void SelectEntityInWorkspace(IEntity entity)
        {
            if (entity == null)
                return;
            Show();
            if (m_workspaceState == null)
                return;
            m_workspaceState.ClearSelectedItems();
            m_workspaceState.SelectItem(entity);
        }

        /// <summary>
        /// Shows the workspace with <paramref name="viewsHost"/> selected; with <paramref name="locating"/> the workspace
        /// passes to the state that locates it, from which the user goes back (<see cref="BackFromLocatingViewHost"/>)
        /// or stays (<see cref="StayInWorkspaceForLocatingViewHost"/>).
        /// </summary>
        public void SelectViewsHostInWorkspace(IViewsHost viewsHost, bool locating = false)
        {
            if (!locating)
            {
                SelectEntityInWorkspace(viewsHost as IEntity);
                return;
            }
            Show();
            var previous = m_workspaceState is LocatingViewHost current ? current.PreviousWorkspaceState : m_workspaceState;
            WorkspaceState = new LocatingViewHost(this) { ViewsHost = viewsHost, PreviousWorkspaceState = previous };
            if (viewsHost is IEntity entity)
                m_workspaceState.SelectItem(entity);
        }

        /// <summary>
        /// Leaves the locating state for the state it came from and reopens the views hosts' properties.
        /// </summary>
        public void BackFromLocatingViewHost()
        {
            if (!(m_workspaceState is LocatingViewHost locating))
                return;
            WorkspaceState = locating.PreviousWorkspaceState;
            Shell?.ShowViewsHosts();
        }

        /// <summary>
        /// Leaves the locating state for the state it came from, keeping the views host selected there.
        /// </summary>
        public void StayInWorkspaceForLocatingViewHost()
        {
            if (!(m_workspaceState is LocatingViewHost locating))
                return;
            WorkspaceState = locating.PreviousWorkspaceState;
            if (locating.ViewsHost is IEntity entity)
                m_workspaceState?.SelectItem(entity);
        }

        /// <summary>
        /// Lets the user pick entities of type <typeparamref name="T"/> for <paramref name="sender"/>: the workspace passes to
        /// the selection state, starting from <paramref name="entities"/>; <see cref="SelectionEntityDone"/> ends it.
        /// </summary>
        public void SelectEntity<T>(object sender, string title, string itemName, IEnumerable<T> entities) where T : IEntity
        {
            Show();
            var previous = m_pendingSelection?.OldState ?? m_workspaceState;
            m_pendingSelection = new SelectModeSelection(this)
            {
                TypeToSelect = typeof(T),
                SectionTitle = title,
                ItemName = itemName,
                OldState = previous,
                BackPane = Shell?.SelectedPane
            };
            WorkspaceState = m_pendingSelection;
            m_pendingSelection.SelectRange((entities ?? Enumerable.Empty<T>()).Cast<object>());
        }

        /// <summary>
        /// Ends the selection started with <see cref="SelectEntity{T}"/>: the workspace goes back to the state it came
        /// from and <see cref="OnExternalSelectionDone"/> gets the chosen entities (null: cancelled).
        /// </summary>
        public void SelectionEntityDone(IEnumerable<object> items)
        {
            var selection = m_pendingSelection;
            m_pendingSelection = null;
            var result = items?.OfType<IEntity>().ToList();
            if (selection != null && m_workspaceState == selection)
            {
                WorkspaceState = selection.OldState;
                if (selection.BackPane != null && Shell != null)
                    Shell.SelectedPane = selection.BackPane;
            }
            OnExternalSelectionDone?.Invoke(this, result);
        }

        #endregion
    }
}
