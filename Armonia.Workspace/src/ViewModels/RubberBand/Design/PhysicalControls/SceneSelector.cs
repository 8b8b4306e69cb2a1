/*
 * Selector rubber band for scene selectors; its constructor supplies the scene-specific patching
 * popup that SelectorBase drives.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls.Popups;
using DalroVio.Audio.Entities.PhysicalEntities;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public class SceneSelector : SelectorBase<ISceneSelectorEntity, ISceneSelectorPosition>
    {
        public SceneSelector(BaseWorkspaceState parent)
            : base(parent)
        {
            // Assigned here because SelectorBase calls PatchingPopup during activation and when
            // the dropdown opens.
            PatchingPopup = new SceneSelectorPatchingPopup(parent.CurrentWorkspace);
        }
    }
}
