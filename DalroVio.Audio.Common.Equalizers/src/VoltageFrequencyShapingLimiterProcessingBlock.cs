/*
 * Turns on the last base flag, which the voltage limiter calls useEqualizer, by passing true to
 * its protected constructors. The class inherits the voltage register and lookup, so it reports
 * the same threshold and locking details.
 */
using System.Collections.Generic;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common
{
    public class VoltageFrequencyShapingLimiterProcessingBlock : VoltageLimiterProcessingBlock
    {
        public VoltageFrequencyShapingLimiterProcessingBlock(string blockId, IComponentContainer parent) : base(blockId, parent, true) { }

        public VoltageFrequencyShapingLimiterProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent, true) { }
    }
}
