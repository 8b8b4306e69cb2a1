using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using System.Collections.Generic;
using System.ComponentModel;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common.Equalizers.Filters;

/// <summary>
/// Wraps a reference filter's components in ReadOnlyComponent instances; Id and IsAvailable are
/// always read from the reference filter.
/// </summary>
public class ParametricReadOnlyFilter : ReadOnlyFilter, IParametricFilter
{
    IEditableComponent<bool> IEqualizerFilter.Enable
    {
        get { return Enable; }
    }

    IEditableComponent<double> IEqualizerFilter.Frequency
    {
        get { return Frequency; }
    }

    int IEqualizerFilter.Id
    {
        // Setting Id and IsAvailable has no effect, and their values track the reference filter.
        get { return ReferenceFilter.Id; }
        set
        {
        }
    }

    bool IEqualizerFilter.IsAvailable
    {
        get { return ReferenceFilter.IsAvailable; }
        set
        {
        }
    }

    IEditableComponent<double> IEqualizerFilter.Slope
    {
        get { return Slope; }
    }

    public override bool IsEnabled
    {
        // Reports enabled when the Enable component has not been created yet.
        get { return Enable?.EditableState ?? true; }
        // Enablement can only be changed on the editable filter.
        set { throw new System.InvalidOperationException("Can't enable a read only filter"); }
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

    public ReadOnlyComponent<bool> Enable { get; private set; }

    public ReadOnlyComponent<double> Frequency { get; private set; }

    public ReadOnlyComponent<double> Gain { get; private set; }

    public IReadOnlyLayer Layer
    {
        get { return (IReadOnlyLayer)base.Layer; }
    }

    public ReadOnlyComponent<double> Q { get; private set; }

    /// <summary>
    /// Gets the reference filter. This filter is the one from which this object synchronises and on which depends.
    /// </summary>
    /// <value>
    /// The reference filter.
    /// </value>
    private new IParametricFilter ReferenceFilter
    {
        // Narrows the base reference to IParametricFilter, which assumes the base was built from a
        // parametric filter; both constructors guarantee this.
        get { return (IParametricFilter)base.ReferenceFilter; }
    }

    public ReadOnlyComponent<double> Slope { get; private set; }

    public ReadOnlyComponent<ParametricFilterType> Type { get; private set; }

    /// <summary>
    /// Constructor takes a parametric filter to base the state on but to not depend on it any further.
    /// States, derived from the filter are created in a new object.
    /// </summary>
    /// <param name="referenceFilter">The parametric filter instance we base the state.</param>
    /// <param name="parent">The parent container.</param>
    public ParametricReadOnlyFilter(ParametricFilter referenceFilter, IComponentContainer parent) : base(referenceFilter, parent)
    {
    }

    /// <summary>
    /// Constructor takes a parametric filter to base the state on but to not depend on it any further.
    /// States, derived from the filter are created in a new object.
    /// </summary>
    /// <param name="referenceFilter">The parametric read only filter instance we base the state.</param>
    /// <param name="parent">The parent container.</param>
    public ParametricReadOnlyFilter(ParametricReadOnlyFilter referenceFilter, IComponentContainer parent) : base(referenceFilter, parent)
    {
    }

    protected override void DisposeComponents()
    {
        Enable.Dispose();
        Frequency.Dispose();
        Gain.Dispose();
        Type.Dispose();
        Slope.Dispose();
        Q.Dispose();
        base.DisposeComponents();
    }

    /// <summary>
    /// Enumerates the read only components of the filter.
    /// </summary>
    protected IEnumerable<IComponent> GetComponents()
    {
        yield return Enable;
        yield return Frequency;
        yield return Gain;
        yield return Type;
        yield return Slope;
        yield return Q;
    }

    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        // The casts to IEqualizerFilter are needed because Enable, Frequency and Slope are
        // declared on that interface rather than on IParametricFilter.
        Enable = new ReadOnlyComponent<bool>(this, ReferenceFilter.Enable);
        Frequency = new ReadOnlyComponent<double>(this, ReferenceFilter.Frequency);
        Gain = new ReadOnlyComponent<double>(this, ReferenceFilter.Gain);
        Type = new ReadOnlyComponent<ParametricFilterType>(this, ReferenceFilter.Type);
        Slope = new ReadOnlyComponent<double>(this, ReferenceFilter.Slope);
        Q = new ReadOnlyComponent<double>(this, ReferenceFilter.Q);
    }

    /// <summary>
    /// A read-only filter can itself be wrapped again, with the new copy taking this instance as
    /// its reference.
    /// </summary>
    public override ReadOnlyFilter AsReadOnly(IComponentContainer parent)
    {
        return new ParametricReadOnlyFilter(this, parent);
    }
}
