/*
 * Source selector position that differs from its base only by never marking associated zones as
 * active-source-blocked.
 */
using DalroVio.Audio.Models.PhysicalControls;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.PhysicalControls
{
    public class DebugSourceSelectorByPriorityPosition : SourceSelectorPosition
    {
        protected override bool BlockZoneActiveSource => false;

        public DebugSourceSelectorByPriorityPosition(string blockId, IComponentContainer parent) 
            : base(blockId, parent)
        {
        }
    }
}
