/*
 * Concrete IIR filter that exposes its inherited Frequency, Slope, Gain, Q, Type and Enable
 * components through explicit IEqualizerFilter and IParametricFilter members. Interface callers,
 * such as IIRFilter's sync and comparison code, therefore read the very component objects this
 * filter edits.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Entities.Components.Base;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common.Equalizers.Filters;

public class ParametricFilter : IIRFilter, IParametricFilter
{
    /// <summary>
    /// Id reports the filter's Index, and any value set through the interface is discarded.
    /// </summary>
    int IEqualizerFilter.Id
    {
        get { return Index; }
        set
        {
        }
    }

    IEditableComponent<bool> IEqualizerFilter.Enable
    {
        get { return Enable; }
    }

    /// <summary>
    /// Returns a ParametricReadOnlyFilter whose read-only components each wrap one of this filter's
    /// Enable, Frequency, Gain, Type, Slope and Q components.
    /// </summary>
    public override ReadOnlyFilter AsReadOnly(IComponentContainer parent)
    {
        return new ParametricReadOnlyFilter(this, parent);
    }

    IEditableComponent<double> IEqualizerFilter.Frequency
    {
        get { return Frequency; }
    }

    IEditableComponent<double> IEqualizerFilter.Slope
    {
        get { return Slope; }
    }

    /// <summary>
    /// Always reports available, and the setter ignores its value.
    /// </summary>
    bool IEqualizerFilter.IsAvailable
    {
        get { return true; }
        set
        {
        }
    }

    IEditableComponent<double> IParametricFilter.Gain
    {
        get { return Gain; }
    }

    IEditableComponent<double> IParametricFilter.Q
    {
        get { return Q; }
    }

    IEditableComponent<ParametricFilterType> IParametricFilter.Type
    {
        get { return Type; }
    }

    /// <summary>
    /// Basic constructor of the component, accepting only the given parameter
    /// </summary>
    /// <param name="blockId">The block id</param>
    /// <param name="components">The components</param>
    /// <param name="parent">The parent of the component</param>
    public ParametricFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
    {
    }
}
