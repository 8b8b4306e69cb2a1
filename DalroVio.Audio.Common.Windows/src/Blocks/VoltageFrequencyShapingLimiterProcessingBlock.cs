/*
 * A voltage limiter that always passes true for the equalizer flag, so the base builds and adds a
 * FrequencyShapingEQ child named "Eq". It inherits the voltage register and the state-detail
 * lookup unchanged.
 */
using DalroVio.Audio.Common.Windows.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Windows.Blocks
{
    public class VoltageFrequencyShapingLimiterProcessingBlock : VoltageLimiterProcessingBlock
    {
        public VoltageFrequencyShapingLimiterProcessingBlock(string blockId, IComponentContainer parent) : 
            base(blockId, parent, true)
        {
        }

        public VoltageFrequencyShapingLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : 
            base(blockId, components, parent, true)
        {
        }
    }
}
