/*
 * Rubber band for plain GPI entities; it adds nothing to the base selection tracking.
 */
using DalroVio.Audio.Entities.PhysicalEntities;
using Armonia.Workspace.States;
using DalroVio.Globalization;
using IPhysicalEntity = DalroVio.Audio.Common.Windows.PhysicalEntities.IPhysicalEntity;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.PhysicalControls
{
    public class BasicGpi : BaseGpiRubberBand<IPhysicalEntity>
    {
        public BasicGpi(BaseWorkspaceState parent)
            : base(parent)
        {
        }
    }
}
