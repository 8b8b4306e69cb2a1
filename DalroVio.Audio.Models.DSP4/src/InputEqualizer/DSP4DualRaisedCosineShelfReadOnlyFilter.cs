/*
 * Mirrors a dual raised cosine shelf filter as read-only components and forwards each edit to the
 * parent DSP4 amplifier as a device command. InitializeComponents wraps the eight parameters of
 * the reference filter and subscribes to their PropertyChanging events, and DisposeComponents
 * undoes both steps. Each handler reacts only to EditableState changes and casts the event args to
 * their typed form. The enable flag is sent on its own as SetFilterEnableAndValid. Any other
 * parameter sends a full SetFilter that holds the new value in its own slot and the current state
 * of every other parameter.
 */
namespace DalroVio.Audio.Models.DSP4.InputEqualizer;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseImplementations;
using ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using Common.Commands;
using Common.Commands.InputEqualizer;
using Common.DSP4.Commands.Input;
using Common.Equalizers.Filters;
using Common.Filters.Enums;
using Common.Equalizers.Interfaces;
using Common.KDSP;
using Models.InputEqualizer;
using DualRaisedCosineShelfType = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfType;
using DualRaisedCosineShelfFilter = DalroVio.Audio.Common.Equalizers.Filters.DualRaisedCosineShelfFilter;
using IComponent = DalroVio.Entities.Components.IComponent;

public sealed class DSP4DualRaisedCosineShelfReadOnlyFilter : InputEqualizerReadOnlyFilter
{
    /// <summary>
    /// Every InvokeCommand call in this class passes this 500 ms delay, for both SetFilter and
    /// SetFilterEnableAndValid.
    /// </summary>
    private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500.0);

    private const bool RESET_DEADLINE = false;

    /// <summary>Gets the component containing the enable flag.</summary>
    public ReadOnlyComponent<bool> Enable { get; private set; }

    /// <summary>Gets the Dual Raised Cosine Shelf type</summary>
    public ReadOnlyComponent<DualRaisedCosineShelfType> Type { get; private set; }    
    
    /// <summary>Gets the EditableFrequencyA</summary>
    public ReadOnlyComponent<double> FrequencyA { get; private set; }

    /// <summary>Gets the EditableGainA</summary>
    public ReadOnlyComponent<double> GainA { get; private set; }

    /// <summary>Gets the EditableSlope</summary>
    public ReadOnlyComponent<double> SlopeA { get; private set; }

    /// <summary>Gets the EditableFrequencyB</summary>
    public ReadOnlyComponent<double> FrequencyB { get; private set; }

    /// <summary>Gets the EditableGainB</summary>
    public ReadOnlyComponent<double> GainB { get; private set; }

    /// <summary>Gets the EditableSlopeB</summary>
    public ReadOnlyComponent<double> SlopeB { get; private set; }

    /// <summary>Gets or sets the group layer code of the filter.</summary>
    /// <value>The group layer code.</value>
    public int GroupLayerCode { get; set; }

    /// <summary>Gets the reference filter of the readonly filter</summary>
    public new DualRaisedCosineShelfFilter? ReferenceFilter => (DualRaisedCosineShelfFilter?)base.ReferenceFilter;

    /// <summary>Initializes a new instance of the <see cref="DSP4DualRaisedCosineShelfReadOnlyFilter" /> class.</summary>
    public DSP4DualRaisedCosineShelfReadOnlyFilter(uint id, DualRaisedCosineShelfFilter referenceFilter, int groupLayerCode)
        : base(id, referenceFilter)
    {
        // The value is stored here and read when each SetFilter is built, so a later assignment
        // through the public setter changes only the commands sent after it.
        GroupLayerCode = groupLayerCode;
    }

    /// <summary>
    /// Reads come from the Enable component and writes are ignored, so the enable state can change
    /// only through Enable.EditableState.
    /// </summary>
    public override bool IsEnabled
    {
        // Before InitializeComponents has run, Enable is null and the filter reports itself as
        // enabled.
        get => Enable?.EditableState ?? true;
        // The empty setter makes assignments to IsEnabled have no effect.
        set { }
    }

    /// <summary>
    /// When implemented by a class, allows to initialize all the components.
    /// </summary>
    protected override void InitializeComponents()
    {
        // The base class runs first. The typed ReferenceFilter below casts base.ReferenceFilter,
        // which was set by the base constructor.
        base.InitializeComponents();
        DualRaisedCosineShelfFilter referenceFilter = ReferenceFilter;

        // Each wrapper takes this filter as owner and one component of the reference filter as its
        // source, so the two share the parameter's state.
        Enable = new ReadOnlyComponent<bool>(this, referenceFilter.Enable);
        FrequencyA = new ReadOnlyComponent<double>(this, referenceFilter.FrequencyA);
        FrequencyB = new ReadOnlyComponent<double>(this, referenceFilter.FrequencyB);
        GainA = new ReadOnlyComponent<double>(this, referenceFilter.GainA);
        GainB = new ReadOnlyComponent<double>(this, referenceFilter.GainB);
        Type = new ReadOnlyComponent<DualRaisedCosineShelfType>(this, referenceFilter.Type);
        SlopeA = new ReadOnlyComponent<double>(this, referenceFilter.SlopeA);
        SlopeB = new ReadOnlyComponent<double>(this, referenceFilter.SlopeB);

        // Every handler reads the other components' EditableState, so all eight wrappers must
        // exist before any event is subscribed.
        Enable.PropertyChanging += OnEnablePropertyChanging;
        FrequencyA.PropertyChanging += OnFrequencyAPropertyChanging;
        FrequencyB.PropertyChanging += OnFrequencyBPropertyChanging;
        GainA.PropertyChanging += OnGainAPropertyChanging;
        GainB.PropertyChanging += OnGainBPropertyChanging;
        Type.PropertyChanging += OnTypePropertyChanging;
        SlopeA.PropertyChanging += OnSlopeAPropertyChanging;
        SlopeB.PropertyChanging += OnSlopeBPropertyChanging;
    }

    /// <summary>When implemented by a class, gets a list of all the components.</summary>
    protected override IEnumerable<IComponent> GetComponents()
    {
        // This is a lazy iterator, so the component values are read only when the sequence is
        // enumerated. Before InitializeComponents, it yields nulls.
        yield return Enable;
        yield return FrequencyA;
        yield return FrequencyB;
        yield return GainA;
        yield return GainB;
        yield return Type;
        yield return SlopeA;
        yield return SlopeB;
    }

    private DSP4 GetParentAmplifier()
    {
        // The null-forgiving operator only silences the compiler, so every handler that calls this
        // assumes a DSP4 parent is present when an edit arrives.
        return this.ParentOrDefault<DSP4>()!;
    }

    internal void _OnLinkDown()
    {
    }

    /// <summary>When implemented by a class, allows to dispose all the components that have a IsDisposable attribute and that are instantiated on this object.</summary>
    protected override void DisposeComponents()
    {
        // The handlers are removed before any component is disposed, so no handler runs while its
        // sibling components are being torn down.
        Enable.PropertyChanging -= OnEnablePropertyChanging;
        FrequencyA.PropertyChanging -= OnFrequencyAPropertyChanging;
        FrequencyB.PropertyChanging -= OnFrequencyBPropertyChanging;
        GainA.PropertyChanging -= OnGainAPropertyChanging;
        GainB.PropertyChanging -= OnGainBPropertyChanging;
        Type.PropertyChanging -= OnTypePropertyChanging;
        SlopeA.PropertyChanging -= OnSlopeAPropertyChanging;
        SlopeB.PropertyChanging -= OnSlopeBPropertyChanging;

        Enable.Dispose();
        FrequencyA.Dispose();
        FrequencyB.Dispose();
        GainA.Dispose();
        GainB.Dispose();
        Type.Dispose();
        SlopeA.Dispose();
        SlopeB.Dispose();

        // The base cleanup runs last, after this class has released its own eight components.
        base.DisposeComponents();
    }

    private void OnEnablePropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        // PropertyChanging also fires for other property names. Only an EditableState edit leads
        // to a command.
        if (e.PropertyName.Equals("EditableState"))
        {
            // The double cast through object compiles for any argument type. It throws
            // InvalidCastException if the component raised a plain PropertyChangingEventArgs
            // rather than the bool-typed one.
            PropertyChangingEventArgs<bool> propertyChangingEventArgs = (PropertyChangingEventArgs<bool>)(object)e;
            this.OnEnableEditableStateChanging(propertyChangingEventArgs.OldValue, propertyChangingEventArgs.NewValue);
        }
    }

    private void OnEnableEditableStateChanging(bool oldValue, bool newValue)
    {
        // Only the filter Id and the new flag are sent. The other parameters are not re-sent when
        // the filter is switched on or off.
        this.GetParentAmplifier()
        .InvokeCommand(new SetFilterEnableAndValid(Id, newValue, true), m_InvokeDelay, false);
    }

    private void OnFrequencyAPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals("EditableState"))
        {
            // The event fires before FrequencyA stores the new value, so the handler takes
            // newValue from the args instead of reading FrequencyA.EditableState.
            PropertyChangingEventArgs<double> propertyChangingEventArgs = (PropertyChangingEventArgs<double>)(object)e;
            this.OnFrequencyAEditableStateChanging(propertyChangingEventArgs.OldValue, propertyChangingEventArgs.NewValue);
        }
    }

    private void OnFrequencyAEditableStateChanging(double oldValue, double newValue)
    {
        // The argument order is channel, Id, type, group layer, then frequency, gain and slope for
        // band A, the same three for band B, and finally the enable flag. For example, if
        // FrequencyA moves to 1000.5 while GainA is 3.0, then 1000.5f fills the frequency-A slot
        // and the other values are taken as they currently stand. Each double is narrowed to
        // float, so precision beyond float is dropped.
        this.GetParentAmplifier().InvokeCommand(new SetFilter(
        DSPChannelIdentifier.Master,
        Id,
        (uint)Type.EditableState,
        GroupLayerCode,
        (float)newValue,
        (float)GainA.EditableState,
        (float)SlopeA.EditableState,
        (float)FrequencyB.EditableState,
        (float)GainB.EditableState,
        (float)SlopeB.EditableState,
        Enable.EditableState,
        true), m_InvokeDelay, false);
    }

    private void OnFrequencyBPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals("EditableState"))
        {
            PropertyChangingEventArgs<double> propertyChangingEventArgs = (PropertyChangingEventArgs<double>)(object)e;
            this.OnFrequencyBEditableStateChanging(propertyChangingEventArgs.OldValue, propertyChangingEventArgs.NewValue);
        }
    }

    private void OnFrequencyBEditableStateChanging(double oldValue, double newValue)
    {
        // This matches the FrequencyA command, except that newValue fills the band-B frequency
        // slot and FrequencyA is read from its component.
        this.GetParentAmplifier().InvokeCommand(new SetFilter(
        DSPChannelIdentifier.Master,
        Id,
        (uint)Type.EditableState,
        GroupLayerCode,
        (float)FrequencyA.EditableState,
        (float)GainA.EditableState,
        (float)SlopeA.EditableState,
        (float)newValue,
        (float)GainB.EditableState,
        (float)SlopeB.EditableState,
        Enable.EditableState,
        true), m_InvokeDelay, false);
    }

    private void OnGainAPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals("EditableState"))
        {
            PropertyChangingEventArgs<double> propertyChangingEventArgs = (PropertyChangingEventArgs<double>)(object)e;
            this.OnGainAEditableStateChanging(propertyChangingEventArgs.OldValue, propertyChangingEventArgs.NewValue);
        }
    }

    private void OnGainAEditableStateChanging(double oldValue, double newValue)
    {
        // newValue fills the band-A gain slot, and all other fields come from the components'
        // current state.
        this.GetParentAmplifier().InvokeCommand(new SetFilter(
        DSPChannelIdentifier.Master,
        Id,
        (uint)Type.EditableState,
        GroupLayerCode,
        (float)FrequencyA.EditableState,
        (float)newValue,
        (float)SlopeA.EditableState,
        (float)FrequencyB.EditableState,
        (float)GainB.EditableState,
        (float)SlopeB.EditableState,
        Enable.EditableState,
        true), m_InvokeDelay, false);
    }

    private void OnGainBPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals("EditableState"))
        {
            PropertyChangingEventArgs<double> propertyChangingEventArgs = (PropertyChangingEventArgs<double>)(object)e;
            this.OnGainBEditableStateChanging(propertyChangingEventArgs.OldValue, propertyChangingEventArgs.NewValue);
        }
    }

    private void OnGainBEditableStateChanging(double oldValue, double newValue)
    {
        // newValue fills the band-B gain slot, and all other fields come from the components'
        // current state.
        this.GetParentAmplifier().InvokeCommand(new SetFilter(
        DSPChannelIdentifier.Master,
        Id,
        (uint)Type.EditableState,
        GroupLayerCode,
        (float)FrequencyA.EditableState,
        (float)GainA.EditableState,
        (float)SlopeA.EditableState,
        (float)FrequencyB.EditableState,
        (float)newValue,
        (float)SlopeB.EditableState,
        Enable.EditableState,
        true), m_InvokeDelay, false);
    }

    private void OnTypePropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName!.Equals("EditableState"))
        {
            // The args are cast to the shelf-type form. A mismatched argument type throws
            // InvalidCastException, as in the other handlers.
            PropertyChangingEventArgs<DualRaisedCosineShelfType> propertyChangingEventArgs = (PropertyChangingEventArgs<DualRaisedCosineShelfType>)(object)e;
            this.OnTypeEditableStateChanging(propertyChangingEventArgs.OldValue, propertyChangingEventArgs.NewValue);
        }
    }

    private void OnTypeEditableStateChanging(DualRaisedCosineShelfType oldValue, DualRaisedCosineShelfType newValue)
    {
        // The enum is sent as its underlying number through the uint cast, and the six numeric
        // parameters keep their current values.
        this.GetParentAmplifier().InvokeCommand(new SetFilter(
        DSPChannelIdentifier.Master,
        Id,
        (uint)newValue,
        GroupLayerCode,
        (float)FrequencyA.EditableState,
        (float)GainA.EditableState,
        (float)SlopeA.EditableState,
        (float)FrequencyB.EditableState,
        (float)GainB.EditableState,
        (float)SlopeB.EditableState,
        Enable.EditableState,
        true), m_InvokeDelay, false);
    }

    private void OnSlopeAPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName!.Equals("EditableState"))
        {
            PropertyChangingEventArgs<double> propertyChangingEventArgs = (PropertyChangingEventArgs<double>)(object)e;
            this.OnSlopeAEditableStateChanging(propertyChangingEventArgs.OldValue, propertyChangingEventArgs.NewValue);
        }
    }

    private void OnSlopeAEditableStateChanging(double oldValue, double newValue)
    {
        // newValue fills the band-A slope slot, and all other fields come from the components'
        // current state.
        this.GetParentAmplifier().InvokeCommand(new SetFilter(
        DSPChannelIdentifier.Master,
        Id,
        (uint)Type.EditableState,
        GroupLayerCode,
        (float)FrequencyA.EditableState,
        (float)GainA.EditableState,
        (float)newValue,
        (float)FrequencyB.EditableState,
        (float)GainB.EditableState,
        (float)SlopeB.EditableState,
        Enable.EditableState,
        true), m_InvokeDelay, false);
    }

    private void OnSlopeBPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals("EditableState"))
        {
            PropertyChangingEventArgs<double> propertyChangingEventArgs = (PropertyChangingEventArgs<double>)(object)e;
            this.OnSlopeBEditableStateChanging(propertyChangingEventArgs.OldValue, propertyChangingEventArgs.NewValue);
        }
    }

    private void OnSlopeBEditableStateChanging(double oldValue, double newValue)
    {
        // newValue fills the band-B slope slot, which is the last numeric field before the enable
        // flag.
        this.GetParentAmplifier().InvokeCommand(new SetFilter(
        DSPChannelIdentifier.Master,
        Id,
        (uint)Type.EditableState,
        GroupLayerCode,
        (float)FrequencyA.EditableState,
        (float)GainA.EditableState,
        (float)SlopeA.EditableState,
        (float)FrequencyB.EditableState,
        (float)GainB.EditableState,
        (float)newValue,
        Enable.EditableState,
        true), m_InvokeDelay, false);
    }
}
