/*
 * Rubber band for level entities, with a popup that patches the level to zones and subzones.
 */
using Armonia.Workspace.States;
using DalroVio.Audio.Controls.ViewModels;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Globalization;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public class Level : BaseGpiRubberBand<ILevelEntity>
    {
        public ControlZonesAndSubZonesPatchingViewModel PatchingPopup { get; } = new ControlZonesAndSubZonesPatchingViewModel(ZnSzPatchingSelectionMode.ZonesAndSubZones);

        public Level(BaseWorkspaceState parent)
            : base(parent)
        {
        }

        public void FloatingPatchingDropDownOpened()
        {
            // The selected level is passed as both arguments, so the popup always reflects the
            // current selection.
            PatchingPopup.UpdateControllers(SelectedEntity, SelectedEntity);
        }
    }
}
