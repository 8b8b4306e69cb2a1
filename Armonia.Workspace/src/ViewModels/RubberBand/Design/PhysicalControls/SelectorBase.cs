/*
 * Shared base for selector rubber bands. It runs a patching popup, which the derived constructor
 * must assign, through this view model's activation and deactivation. When the dropdown opens, the
 * popup gets the selected entity and its first position.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups.Bases;
using DalroVio.Audio.Windows.PhysicalEntities;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public abstract class SelectorBase<TSelector, TPosition> : 
        BaseGpiRubberBand<TSelector>
        where TSelector : class, ISelectorEntity<TPosition>
        where TPosition : class, DalroVio.Audio.Windows.PhysicalEntities.ISelectorPosition
    {

        public ISelectorPopupBase<TSelector, TPosition> PatchingPopup { get; set; }

        protected SelectorBase(BaseWorkspaceState parent) :
            base(parent)
        {
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            PatchingPopup.Activate();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            PatchingPopup.Deactivate(close);
        }

        public virtual void FloatingPatchingDropDownOpened()
        {
            // The popup is cleared before new values are assigned, so nothing from an earlier
            // selection is left.
            PatchingPopup.Clear();
            PatchingPopup.SelectedPhysical = SelectedEntity;
            // Requires the selected entity to have at least one position.
            PatchingPopup.SelectedPosition = SelectedEntity.Positions[0];
        }

        public virtual void FloatingPatchingDropDownClosed() { }
    }
}
