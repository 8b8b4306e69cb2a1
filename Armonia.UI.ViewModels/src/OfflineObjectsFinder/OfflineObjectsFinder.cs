using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Armonia.UI.OfflineObjectsFinder;
using Armonia.UI.OfflineObjFinder;
using Armonia.UI.Shell;
using Armonia.UI.ViewModels.Enum;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Windows.Status;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows.Speakers;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Interfaces;
using DalroVio.Windows.Grouping;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

namespace Armonia.UI.ViewModels.OfflineObjectsFinder
{
    /// <summary>
    /// The finder of what can be added to the system: per tab (<see cref="Mode"/>) a catalogue of the models the
    /// system knows (amplifiers, active speakers) or of the speaker presets of the library, browsed column by column
    /// or searched, the devices found on the network (online tabs, through <see cref="RemoteEntitiesManager"/>), and
    /// the workspace's add commands for groups, zones, racks, notes, images, connections and physical controls.
    /// </summary>
    [Export(typeof(IOfflineObjectFinder))]
    public class OfflineObjectsFinder : LocalizableScreen, IOfflineObjectFinder
    {
        /// <summary>
        /// The note model's id (DalroVio.Audio.Models.GraphicComponents's NoteModel), whose model interface no built folder holds.
        /// </summary>
        private const string NOTE_MODEL_ID = "NOTE";

        /// <summary>
        /// The compatibility id every rack model shares (DalroVio.Audio.Rack's RackModel).
        /// </summary>
        private const string RACK_COMPATIBILITY_ID = "RACK";

        [Export(typeof(CreateOfflineObjectFinder))]
        private static IOfflineObjectFinder createOfflineObjectFinder()
        {
            return IoC.Get<IOfflineObjectFinder>();
        }

        private OfflineObjFinderMode m_mode;
        private string m_searchFilter;
        private IModelComponent m_selectedItem;
        private int m_focusedList = -1;
        private ModelCategory m_catalogue = new ModelCategory(string.Empty);
        private SpeakerConfiguration m_xOverMatchTop;
        private double? m_xOverMatchFrequency;

        [ImportingConstructor]
        public OfflineObjectsFinder(IShell shell)
        {
            Shell = shell;
            ItemsList = new BindableCollection<ModelComponentList>();
            ActiveFilters = new BindableCollection<SpeakersFilterEnum>();
            AvailableFilters = new BindableCollection<SpeakersFilterEnum>(System.Enum.GetValues(typeof(SpeakersFilterEnum)).Cast<SpeakersFilterEnum>());
            InfoGauges = new BindableCollection<OfflineObjFinderInfoGauge>();
            RemoteEntitiesManager = new RemoteEntitiesDiscoveryManager(this);
            DisplayName = Mode.ToString();
            rebuildCatalogue();
        }

        #region Properties

        public IShell Shell { get; }

        /// <summary>
        /// The devices found on the network, as the online tabs list them.
        /// </summary>
        public RemoteEntitiesDiscoveryManager RemoteEntitiesManager { get; }

        /// <summary>
        /// The catalogue's columns: the first lists the top categories (or the search's results), each further one
        /// the children of the category chosen in the column before.
        /// </summary>
        public BindableCollection<ModelComponentList> ItemsList { get; }

        public BindableCollection<SpeakersFilterEnum> ActiveFilters { get; }

        public BindableCollection<SpeakersFilterEnum> AvailableFilters { get; }

        /// <summary>
        /// The information gauges inserted for the tabs, each shown on its own tab.
        /// </summary>
        public BindableCollection<OfflineObjFinderInfoGauge> InfoGauges { get; }

        /// <summary>
        /// The tab shown; changing it rebuilds the catalogue for that tab.
        /// </summary>
        public OfflineObjFinderMode Mode
        {
            get { return m_mode; }
            set
            {
                if (m_mode == value)
                    return;

                m_mode = value;
                DisplayName = value.ToString();
                NotifyOfPropertyChange(() => Mode);
                rebuildCatalogue();
            }
        }

        /// <summary>
        /// The text searched in the catalogue; while it is not empty the catalogue is one column of the details
        /// that match it.
        /// </summary>
        public string SearchFilter
        {
            get { return m_searchFilter; }
            set
            {
                if (m_searchFilter == value)
                    return;

                m_searchFilter = value;
                NotifyOfPropertyChange(() => SearchFilter);
                NotifyOfPropertyChange(() => SearchMode);
                rebuildColumns();
            }
        }

        public bool SearchMode => !string.IsNullOrEmpty(SearchFilter);

        public IModelComponent SelectedItem
        {
            get { return m_selectedItem; }
            set
            {
                if (m_selectedItem == value)
                    return;

                m_selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                NotifyOfPropertyChange(() => CanBeRacked);
            }
        }

        /// <summary>
        /// The index of the column the keyboard works in; -1 while the search box has the focus.
        /// </summary>
        public int FocusedList
        {
            get { return m_focusedList; }
            set
            {
                if (m_focusedList == value)
                    return;

                m_focusedList = value;
                NotifyOfPropertyChange(() => FocusedList);
            }
        }

        /// <summary>
        /// Whether the chosen model's devices fit in a rack.
        /// </summary>
        public bool CanBeRacked => (SelectedItem as ModelDetail)?.DeviceModel is IRackableEntityModel;

        /// <summary>
        /// The top whose high-pass cutoff the chosen speaker is matched to, or null.
        /// </summary>
        public SpeakerConfiguration XOverMatchTop
        {
            get { return m_xOverMatchTop; }
            private set
            {
                m_xOverMatchTop = value;
                NotifyOfPropertyChange(() => XOverMatchTop);
            }
        }

        /// <summary>
        /// The crossover frequency chosen for the speaker (the top's cutoff or an arbitrary one), or null.
        /// </summary>
        public double? XOverMatchFrequency
        {
            get { return m_xOverMatchFrequency; }
            private set
            {
                m_xOverMatchFrequency = value;
                NotifyOfPropertyChange(() => XOverMatchFrequency);
            }
        }

        #endregion

        #region Catalogue

        /// <summary>
        /// The speaker presets of the program's speaker library.
        /// </summary>
        public IEnumerable<SpeakerConfiguration> GetSpeakerPresets()
        {
            DataTable library = IoC.Get<IProvideStatusLibrary>().SafeCopyStatusLibrary();
            return library.Rows.Cast<DataRow>()
                .Select(row => row[SpeakerLibraryKeys.DATA] as SpeakerConfiguration)
                .Where(preset => preset != null)
                .ToList();
        }

        private static bool isSpeakerMode(OfflineObjFinderMode mode)
        {
            return mode == OfflineObjFinderMode.Speakers || mode == OfflineObjFinderMode.Trapezoidal || mode == OfflineObjFinderMode.Directional;
        }

        private static ModelCategory getCategory(ModelCategory parent, string name)
        {
            // Empty levels (a model with no category) are skipped, so its detail sits in the level above.
            if (string.IsNullOrEmpty(name))
                return parent;

            var category = parent.Children.OfType<ModelCategory>().FirstOrDefault(x => x.Name == name);
            if (category != null)
                return category;

            category = new ModelCategory(name);
            parent.AddChild(category);
            return category;
        }

        private void rebuildCatalogue()
        {
            var catalogue = new ModelCategory(string.Empty);
            var models = Shell.AudioHost?.AudioSystem?.ModelManager.GetModels();

            if (Mode == OfflineObjFinderMode.Amplifiers && models != null)
            {
                foreach (var model in models.Where(x => x is IRemoteableEntityModel && !(x is IActiveSpeakerModel || x is ITouchPanelModel)))
                    getCategory(getCategory(catalogue, model.Manufacturer), model.Category).AddChild(new ModelDetail(model.Name, model));
            }
            else if (Mode == OfflineObjFinderMode.ActiveSpeakers && models != null)
            {
                foreach (var model in models.Where(x => x is IActiveSpeakerModel))
                    getCategory(getCategory(catalogue, model.Manufacturer), model.Category).AddChild(new ActiveSpeakerModelDetail(model.Name, model));
            }
            else if (isSpeakerMode(Mode))
            {
                foreach (var preset in GetSpeakerPresets())
                {
                    var modelCategory = getCategory(getCategory(getCategory(catalogue, preset.BrandName), preset.FamilyName), preset.ModelName);
                    modelCategory.AddChild(new SpeakerModelDetail(preset.ApplicationName, preset));
                }
            }

            m_catalogue = catalogue;
            applyFilters();
            rebuildColumns();
        }

        private void rebuildColumns()
        {
            ItemsList.Clear();
            SelectedItem = null;
            FocusedList = -1;

            IEnumerable<IModelComponent> firstColumn = SearchMode
                ? m_catalogue.Children.EnumerateModelDetails().Where(x => x.FilterMatch(SearchFilter))
                : m_catalogue.Children;
            ItemsList.Add(new ModelComponentList(firstColumn, onColumnSelection));
        }

        private void onColumnSelection(ModelComponentList column, IModelComponent item)
        {
            var index = ItemsList.IndexOf(column);
            if (index < 0)
                return;

            ClearItemListFromIndex(index);
            FocusedList = index;
            SelectedItem = item;

            if (item is IModelCategory category)
                ItemsList.Add(new ModelComponentList(category.Children, onColumnSelection));
        }

        /// <summary>
        /// Closes the columns after the one at <paramref name="index"/>.
        /// </summary>
        public void ClearItemListFromIndex(int index)
        {
            while (ItemsList.Count > index + 1)
                ItemsList.RemoveAt(ItemsList.Count - 1);
        }

        /// <summary>
        /// Chooses the first shown component of the focused column (the first column while none is focused).
        /// </summary>
        public void SelectFirstItem()
        {
            var index = FocusedList < 0 ? 0 : FocusedList;
            if (index >= ItemsList.Count)
                return;

            var first = ItemsList[index].FilteredItems.FirstOrDefault();
            if (first == null)
                return;

            FocusedList = index;
            ItemsList[index].SelectedItem = first;
            SelectedItem = first;
        }

        /// <summary>
        /// Moves through the catalogue with the arrow keys: up and down in the focused column, left to the column
        /// before, right into the chosen category's column. Returns whether the key was used.
        /// </summary>
        public bool OnKeyDown(object sender, KeyEventArgs e)
        {
            if (FocusedList < 0 || FocusedList >= ItemsList.Count)
                return false;

            var column = ItemsList[FocusedList];
            switch (e.Key)
            {
                case Key.Left:
                    if (FocusedList == 0)
                        return false;
                    FocusedList--;
                    SelectedItem = ItemsList[FocusedList].SelectedItem;
                    return true;

                case Key.Right:
                    if (!(SelectedItem is IModelCategory) || FocusedList + 1 >= ItemsList.Count)
                        return false;
                    FocusedList++;
                    SelectFirstItem();
                    return true;

                case Key.Down:
                case Key.Up:
                    var items = column.FilteredItems.ToList();
                    var position = items.IndexOf(column.SelectedItem) + (e.Key == Key.Down ? 1 : -1);
                    if (position < 0 || position >= items.Count)
                        return false;
                    column.SelectedItem = items[position];
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Switches a speaker filter on or off; the speaker details that no active filter admits are hidden.
        /// </summary>
        public void ToggleActiveFilter(SpeakersFilterEnum filter)
        {
            if (ActiveFilters.Remove(filter))
                AvailableFilters.Add(filter);
            else
            {
                AvailableFilters.Remove(filter);
                ActiveFilters.Add(filter);
            }

            applyFilters();
            foreach (var column in ItemsList)
                column.RefreshFilter();
        }

        private static bool admits(SpeakersFilterEnum filter, SpeakerConfiguration preset)
        {
            switch (filter)
            {
                case SpeakersFilterEnum.HiZ:
                    return preset.HiZCapable;
                case SpeakersFilterEnum.LowZ:
                    return !preset.HiZCapable;
                default:
                    return false;
            }
        }

        private void applyFilters()
        {
            foreach (var detail in m_catalogue.Children.EnumerateModelDetails())
            {
                detail.HiddenByFilter = ActiveFilters.Count > 0 && detail is SpeakerModelDetail speaker
                                        && !ActiveFilters.Any(filter => admits(filter, speaker.SpeakerPreset));
            }
        }

        /// <summary>
        /// Opens the choice of the top (of the chosen speaker's brand) whose cutoff the speaker is matched to, or of
        /// an arbitrary crossover frequency.
        /// </summary>
        public void ShowXOverSelection()
        {
            if (!(SelectedItem is SpeakerModelDetail speaker))
                return;

            var tops = GetSpeakerPresets().Where(x => x.BrandName == speaker.Brand && x != speaker.SpeakerPreset).ToList();
            XOverMatchSelection selection = null;
            selection = new XOverMatchSelection(tops, speaker.Brand,
                (top, frequency) =>
                {
                    XOverMatchTop = top;
                    XOverMatchFrequency = frequency;
                    selection.TryClose();
                },
                () => selection.TryClose());
            IoC.Get<IWindowManagerEx>().ShowDialog(selection);
        }

        public void ClearXOverMatch()
        {
            XOverMatchTop = null;
            XOverMatchFrequency = null;
        }

        #endregion

        #region Information gauges

        public void InsertInfoGauge(OfflineObjFinderInfoGauge gauge)
        {
            RemoveInfoGauge(gauge.Id);
            InfoGauges.Add(gauge);
        }

        public void RemoveInfoGauge(string id)
        {
            foreach (var gauge in InfoGauges.Where(x => x.Id == id).ToList())
                InfoGauges.Remove(gauge);
        }

        #endregion

        #region Add entities

        /// <summary>
        /// Adds an entity of the first model of the system that <paramref name="isModel"/> accepts, through the
        /// shell (which refuses a model the system cannot generate).
        /// </summary>
        private IEntity addEntity(Func<IEntityModel, bool> isModel, Guid? id = null, Func<IEntity, bool> beforeAdd = null)
        {
            var model = Shell.AudioHost.AudioSystem.ModelManager.GetModels().FirstOrDefault(isModel);
            if (model == null)
            {
                LogManager.WriteError("The system holds no model for the entity to add");
                return null;
            }

            return Shell.AddEntity(model, id, out IEntity entity, beforeAdd) ? entity : null;
        }

        private static Func<IEntity, bool> setGlobal(bool isGlobal)
        {
            return entity =>
            {
                if (entity is IGlobable globable)
                    globable.IsGlobal = isGlobal;
                return true;
            };
        }

        /// <summary>
        /// Adds <paramref name="count"/> speakers of the system's speaker model of the preset's speaker type, each
        /// loaded with its own copy of the preset and wired as asked (parallel mode and size, Hi-Z with its taps, the
        /// multichannel source); <paramref name="speakers"/> holds those the system added, in order (empty when the
        /// system has no model for the type or refused them all).
        /// </summary>
        public void AddSpeakerEntities(SpeakerConfiguration speakerPreset, SpeakerArrayGroup arrayGroup, int count, SpeakerParallelMode parallelMode, int parallelSize, bool isHiz, IEnumerable<TransformerPowerTap> availableTaps, TransformerPowerTap selectedTap, int multiChSource, out List<ISpeaker> speakers)
        {
            speakers = new List<ISpeaker>();
            var model = Shell.AudioHost.AudioSystem.ModelManager.GetModels()
                .OfType<ISpeakerModel>()
                .FirstOrDefault(x => x.SpeakerModelType == speakerPreset.SpeakerType);
            if (model == null)
            {
                LogManager.WriteError($"The system holds no speaker model of type {speakerPreset.SpeakerType}");
                return;
            }

            for (int i = 0; i < count; i++)
            {
                var added = Shell.AddEntity(model, null, out IEntity entity, e =>
                {
                    if (!(e is ISpeaker speaker))
                        return false;

                    speaker.SpeakerPreset = speakerPreset.Clone();
                    speaker.ParallelMode = parallelMode;
                    speaker.ParallelSize = parallelSize;
                    speaker.IsHizActive = isHiz;
                    if (isHiz)
                        speaker.TransformerSettings.SetAvailableTaps(availableTaps.Cast<BaseTransformerPowerTap>().ToList(), selectedTap);
                    speaker.MultiChSource = multiChSource;
                    if (arrayGroup != SpeakerArrayGroup.None)
                        speaker.ArrayGroupPosition = i;
                    return true;
                });

                if (added && entity is ISpeaker addedSpeaker)
                    speakers.Add(addedSpeaker);
            }
        }

        public void AddConnection(string sourceAnchorId, string targetAnchorId)
        {
            AddConnection(sourceAnchorId, targetAnchorId, default, default, false);
        }

        /// <summary>
        /// Adds a connection path between two anchors; a caller's check that handles the connection itself keeps it
        /// from being added (so no refusal is shown for it).
        /// </summary>
        public void AddConnection(string sourceAnchorId, string targetAnchorId, DalroVio.Graphics.Point sourcePoint, DalroVio.Graphics.Point targetPoint, bool isSpeakerSide, Func<IConnectionPathEntity, bool> beforeAdd = null)
        {
            var audioSystem = Shell.AudioHost.AudioSystem;
            var model = audioSystem.ModelManager.GetModels().FirstOrDefault(x => x is IConnectionPathModel);
            if (model == null)
            {
                LogManager.WriteError("The system holds no model for the entity to add");
                return;
            }

            audioSystem.AddEntity(model.UniqueId, null, out _, StatusOperation.None, null, entity =>
            {
                if (!(entity is IConnectionPathEntity connection))
                    return false;

                connection.IsSpeakerSide = isSpeakerSide;
                connection.SourceAnchorId.EditableState = sourceAnchorId;
                connection.TargetAnchorId.EditableState = targetAnchorId;
                connection.SourcePoint.EditableState = sourcePoint;
                connection.TargetPoint.EditableState = targetPoint;

                // A true answer of the caller's check means it handled the connection itself.
                return beforeAdd == null || !beforeAdd(connection);
            });
        }

        public void AddGroup(GroupModelType groupType, bool isGlobal = false)
        {
            addEntity(x => x is IGroupModel group && group.GroupType == groupType, null, setGlobal(isGlobal));
        }

        public void AddImage(Func<IEntity, bool> beforeAdd = null)
        {
            AddImage(null, beforeAdd);
        }

        public void AddImage(Guid? id, Func<IEntity, bool> beforeAdd = null)
        {
            addEntity(x => x is IImageModel, id, beforeAdd);
        }

        public void AddLevel()
        {
            addEntity(x => x is ILevelModel);
        }

        public void AddNote(Func<IEntity, bool> beforeAdd = null)
        {
            AddNote(null, beforeAdd);
        }

        public void AddNote(Guid? id, Func<IEntity, bool> beforeAdd = null)
        {
            addEntity(x => x.UniqueId == NOTE_MODEL_ID, id, beforeAdd);
        }

        public void AddPriorityInputGpi()
        {
            addEntity(x => x is IPrioritySourceGpiModel);
        }

        public void AddRack()
        {
            addEntity(x => x.CompatibilityId == RACK_COMPATIBILITY_ID);
        }

        public void AddSceneSelector()
        {
            addEntity(x => x is ISceneSelectorModel);
        }

        public void AddSource()
        {
            addEntity(x => x is ISourceModel && !(x is IPrioritySourceGpiModel));
        }

        public void AddSourceSelector()
        {
            addEntity(x => x is ISourceSelectorModel);
        }

        public void AddStandbyGpi()
        {
            addEntity(x => x is ISysStandbyGpiModel);
        }

        public void AddTouchPanel()
        {
            addEntity(x => x is ITouchPanelModel);
        }

        public void AddViewHostStandalone(Func<IEntity, bool> beforeAdd = null)
        {
            addEntity(x => x is IViewHostStandaloneModel, null, beforeAdd);
        }

        public void AddZone(bool isGlobal = false)
        {
            AddGroup(GroupModelType.Zone, isGlobal);
        }

        #endregion
    }
}
