/*
 * A rubber-band view model for selector controls in design states. It owns a patching popup and
 * activates and deactivates it along with itself. When the floating patching dropdown opens, it
 * points the popup at the selected selector and its first position. PatchingPopup must be assigned
 * before activation, because OnActivate calls it.
 */
using DalroVio.Audio.Windows.PhysicalEntities;
using System.Linq.Expressions;
using Armonia.Workspace.States;
using Armonia.Workspace.States.Design;
using System.Collections.Specialized;
using Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups;
using DalroVio.Audio.Common.PhysicalEntities;
using DalroVio.Audio.Common.Zones;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public abstract class SelectorBase : BaseRubberBand
    {
        private ISelectorEntity m_selectedSelector;

        public ISelectorEntity SelectedSelector
        {
            get
            {
                return m_selectedSelector;
            }

            set
            {
                if (m_selectedSelector == value)
                {
                    return;
                }

                m_selectedSelector = value;

                NotifyOfPropertyChange(() => SelectedSelector);
            }
        }

        public SelectorPatchingPopupBase PatchingPopup { get; set; }

        protected SelectorBase(BaseWorkspaceState parent) : base(parent)
        {
        }

        protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state)
        {
            // Only these three design states are supported; every other state returns false.
            if (state is DesignAdd || state is DesignZones || state is DesignControls)
                return true;

            return false;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // The popup follows this view model's lifecycle, so its subscription to the global
            // zones lasts only while this is active.
            PatchingPopup.Activate();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            PatchingPopup.Deactivate(close);
        }

        /// <summary>
        /// The empty override means this class does nothing when the state's selected items change.
        /// </summary>
        protected override void WorkspaceState_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        public virtual void FloatingPatchingDropDownOpened()
        {
            // Clearing first makes the later assignment of a non-null first position count as a
            // change, so OnSelectedPositionChanged runs even if that position was selected before.
            PatchingPopup.Clear();
            PatchingPopup.SelectedPhysical = SelectedSelector;
            PatchingPopup.SelectedPosition = SelectedSelector.Positions[0];
        }

        public virtual void FloatingPatchingDropDownClosed()
        {
        }

    }
}
