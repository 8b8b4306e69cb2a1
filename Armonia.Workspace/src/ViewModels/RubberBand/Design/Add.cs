/*
 * Design sidebar view model that builds twelve child settings panels from one parent workspace
 * state and starts and stops them together with itself. When the workspace selection changes, it
 * decides from the types of the selected entities and the event sender whether the panel may show,
 * then publishes the selection again for binding. Item clearing reaches only the four child panels
 * listed in OnItemClearing, and each one only while it is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;
using Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Linq;
using DalroVio.MVVM;
using Level = Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Level;
using BasicGpi = Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.BasicGpi;
using PrioritySourceGpi = Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.PrioritySourceGpi;
using TouchPanel = Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.TouchPanel;
using ViewHostStandalone = Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.ViewHostStandalone;
using SourceSelector = Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.SourceSelector;
using SceneSelector = Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.SceneSelector;
using DalroVio.Audio.Entities.GPI;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using ITouchPanelEntity = DalroVio.Audio.Windows.PhysicalEntities.ITouchPanelEntity;

namespace Armonia.Workspace.ViewModels.RubberBand.Design
{
    /// <summary>
    /// Design sidebar that hosts the settings panels for the selection and controls whether the
    /// panel is shown through CanShow.
    /// </summary>
    public class Add : BaseRubberBand
    {
        /// <summary>
        /// Backs CanShow and starts false, so the panel stays hidden until a selection change has
        /// been handled.
        /// </summary>
        private bool m_canShow;
        /// <summary>
        /// Holds whatever list WorkspaceState.SelectedItems returns; nothing here copies it.
        /// </summary>
        private IList<object> m_selectedItems;

        public BasicGpi BasicGpiRubber { get; }
        public bool CanShow
        {
            get { return m_canShow; }
            set
            {
                // Skipping equal values means each selection change raises at most one CanShow
                // notification, and only when the visibility really flips.
                if (m_canShow == value) return;

                m_canShow = value;

                NotifyOfPropertyChange(() => CanShow);
            }
        }
        public Level LevelSettingsRubber { get; }

        public Name NameRubber { get; }
        public NoteSettings NoteSettingsRubber { get; }
        public PositionSettings PositionSettingsRubber { get; }
        public PrioritySourceGpi PrioritySourceGpiRubber { get; }
        public SceneSelector SceneSelectorSettingsRubber { get; }

        public IList<object> SelectedItems
        {
            get => m_selectedItems;
            set
            {
                if (m_selectedItems == value) return;

                m_selectedItems = value;

                NotifyOfPropertyChange(() => SelectedItems);
            }
        }
        public SourceSelector SourceSelectorSettingsRubber { get; }
        public SourceSettings SourceSettingsRubber { get; }
        public TouchPanel TouchPanelSettingsRubber { get; }
        public TransformerSettings TransformerSettingsRubber { get; }
        public ViewHostStandalone ViewHostStandaloneSettingsRubber { get; }
        /// <summary>
        /// Gives the base class's Parent under a workspace-specific name.
        /// </summary>
        public BaseWorkspaceState WorkspaceState => Parent;

        /// <summary>
        /// Every child panel gets the same parent state. The panels are only created here; none is
        /// active until OnActivate runs.
        /// </summary>
        public Add(BaseWorkspaceState parent) : base(parent)
        {
            NameRubber = new Name(parent);
            TransformerSettingsRubber = new TransformerSettings(parent);
            SourceSettingsRubber = new SourceSettings(parent);
            NoteSettingsRubber = new NoteSettings(parent);
            LevelSettingsRubber = new Level(parent);
            SourceSelectorSettingsRubber = new SourceSelector(parent);
            SceneSelectorSettingsRubber = new SceneSelector(parent);
            TouchPanelSettingsRubber = new TouchPanel(parent);
            ViewHostStandaloneSettingsRubber = new ViewHostStandalone(parent);
            BasicGpiRubber = new BasicGpi(parent);
            PrioritySourceGpiRubber = new PrioritySourceGpi(parent);
            PositionSettingsRubber = new PositionSettings(parent);
        }

        #region Subscriptions

        protected override void WorkspaceState_SelectedItemsChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // The selection is read from the current workspace, not from the event args. The
            // sender is used only for the DesignControls check below.
            var items = CurrentWorkspace.WorkspaceState.SelectedItems;

            // The count covers selected items of every type, so any non-physical item beyond the
            // single allowed extra hides the panel.
            var count = items.Count;

            // Physical entities win over the branches below, so a selection mixing one with a
            // touch panel or GPI is judged only by this rule.
            if (items.OfType<IPhysicalEntity>().Any())
            {
                var physicalCount = items.OfType<IPhysicalEntity>().Count();
                // Only the first physical entity's AssignedGpi counts; physicalCount == 1 means it
                // is the only one.
                var firstGpi = items.OfType<IPhysicalEntity>().FirstOrDefault();
                // Only the first physical entity decides whether one extra item is allowed, and
                // the extra item's type is never checked. Example: a single physical entity with
                // no GPI gives 1 == 1 - 0, so it shows when the sender is DesignControls and is
                // hidden when the sender is DesignAdd.
                var hasAssignedGpi = firstGpi?.AssignedGpi != null;

                // Example: one physical entity with an assigned GPI and two selected items gives 1
                // == 2 - 1, which is shown; shown only when the change comes from DesignControls.
                CanShow = physicalCount == 1
                          && physicalCount == count - (hasAssignedGpi ? 1 : 0)
                          && sender is DesignControls;
            }
            else if (items.OfType<ITouchPanelEntity>().Any()
                     || items.OfType<IViewHostStandaloneEntity>().Any()
                     || items.OfType<IVersoEntity>().Any())
            {
                // These entity types show the panel whatever their count and whatever raised the
                // event.
                CanShow = true;
            }
            else if (items.OfType<IGpi>().Any())
            {
                // Reached only when no physical, touch panel, view host or IVersoEntity item is
                // selected. Any GPI then shows the panel, with no count or sender check.
                CanShow = true;
            }
            else
            {
                // An empty selection, or one holding none of the types above, hides the panel.
                CanShow = false;
            }

            // Set to null first so the setter's equality check cannot skip the notification when
            // the same list instance is assigned again.
            SelectedItems = null;
            SelectedItems = CurrentWorkspace.WorkspaceState.SelectedItems;
        }

        #endregion

        /// <summary>
        /// Only the add, zones and controls design states drive this panel.
        /// </summary>
        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            var isAdd = state is DesignAdd;

            var isZone = state is DesignZones;

            var isInSubGroup = state is DesignControls;

            // Any state outside these three types is unsupported, including other design states.
            return isAdd || isZone || isInSubGroup;
        }

        protected override void OnActivate()
        {
            // The base is activated before the child panels, and on deactivation it is deactivated
            // after them, so children always run inside an active parent.
            base.OnActivate();

            // The children are activated in construction order. OnDeactivate walks them in the
            // same order rather than in reverse.
            NameRubber.Activate();
            TransformerSettingsRubber.Activate();
            SourceSettingsRubber.Activate();
            NoteSettingsRubber.Activate();
            LevelSettingsRubber.Activate();
            SourceSelectorSettingsRubber.Activate();
            SceneSelectorSettingsRubber.Activate();
            TouchPanelSettingsRubber.Activate();
            ViewHostStandaloneSettingsRubber.Activate();
            BasicGpiRubber.Activate();
            PrioritySourceGpiRubber.Activate();
            PositionSettingsRubber.Activate();
        }

        protected override void OnDeactivate(bool close)
        {
            // The close flag is passed unchanged to every child, so closing this panel also closes
            // each child panel.
            NameRubber.Deactivate(close);
            TransformerSettingsRubber.Deactivate(close);
            SourceSettingsRubber.Deactivate(close);
            NoteSettingsRubber.Deactivate(close);
            LevelSettingsRubber.Deactivate(close);
            SourceSelectorSettingsRubber.Deactivate(close);
            SceneSelectorSettingsRubber.Deactivate(close);
            TouchPanelSettingsRubber.Deactivate(close);
            ViewHostStandaloneSettingsRubber.Deactivate(close);
            BasicGpiRubber.Deactivate(close);
            PrioritySourceGpiRubber.Deactivate(close);
            PositionSettingsRubber.Deactivate(close);

            base.OnDeactivate(close);
        }

        /// <summary>
        /// Only these four panels get OnItemClearing, and only while active, so an inactive panel
        /// is never asked to clear.
        /// </summary>
        public override void OnItemClearing()
        {
            // The base handles clearing before any child panel does.
            base.OnItemClearing();

            // Each IsActive check is done separately, so an inactive panel is skipped without
            // stopping the calls to the panels after it.
            if (NameRubber.IsActive)
            {
                NameRubber.OnItemClearing();
            }

            if (TouchPanelSettingsRubber.IsActive)
            {
                TouchPanelSettingsRubber.OnItemClearing();
            }

            if (SourceSettingsRubber.IsActive)
            {
                SourceSettingsRubber.OnItemClearing();
            }

            if (ViewHostStandaloneSettingsRubber.IsActive)
            {
                ViewHostStandaloneSettingsRubber.OnItemClearing();
            }
        }
    }
}
