using System.Collections.Generic;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Flexa.Blocks;

/// <summary>
/// Parametric (PEQ) filter block of a Flexa device. The constrained predictive limiter's high
/// pass frequency and speaker coefficients are also set through this block
/// (<see cref="Attributes.LinkedByBlockAttribute"/>).
/// </summary>
public class FlexaPeqFilter : ParametricFilter
{
    public FlexaPeqFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
        : base(blockId, components, parent)
    {
    }
}
