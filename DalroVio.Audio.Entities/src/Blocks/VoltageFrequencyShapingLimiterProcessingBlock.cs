/*
 * Voltage limiter variant whose two constructors forward to VoltageLimiterProcessingBlock with an
 * extra argument fixed to true; it adds no other state or behaviour.
 */
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Blocks
{
    public class VoltageFrequencyShapingLimiterProcessingBlock : VoltageLimiterProcessingBlock
    {
        public VoltageFrequencyShapingLimiterProcessingBlock(string blockId, IComponentContainer parent) : base(blockId, parent, true)
        {
        }
        
        public VoltageFrequencyShapingLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent, true)
        {
        }
    }
}
