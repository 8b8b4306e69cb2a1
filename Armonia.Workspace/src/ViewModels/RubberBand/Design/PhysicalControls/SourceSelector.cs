/*
 * Rubber band for source selectors. After its patching dropdown closes or the band is deactivated,
 * it rebuilds the entity's controlled zones from its positions.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups;
using DalroVio.Audio.Entities.PhysicalEntities;
using System.Linq;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public class SourceSelector : SelectorBase<ISourceSelectorEntity, DalroVio.Audio.Windows.PhysicalEntities.ISourceSelectorPosition>
    {
        public SourceSelector(BaseWorkspaceState parent) :
            base(parent)
        {
            PatchingPopup = new SourceSelectorPatchingPopup(parent.CurrentWorkspace);
        }
        protected override void OnDeactivate(bool close)
        {
            // Runs before base deactivation, while SelectedEntity is still available.
            updateControlledZones();
            base.OnDeactivate(close);
        }

        public override void FloatingPatchingDropDownClosed()
        {
            base.FloatingPatchingDropDownClosed();
            updateControlledZones();
        }

        private void updateControlledZones()
        {
            var node = SelectedEntity;
            if (node == null)
                return;
			
			// The zones are cleared first, so if no position has zones the entity ends up
			// controlling none.
			node.ClearControlledZones();
            // Only the first position with associated zones counts. For example, if positions 0
            // and 2 both have zones, only position 0's zones are added.
            var selectedPosition = SelectedEntity.Positions.FirstOrDefault(p => p.AssociatedZones.Count > 0);
            if (selectedPosition == null)
                return;
			
			node.AddControlledZone(selectedPosition.AssociatedZones);
        }
    }
}
