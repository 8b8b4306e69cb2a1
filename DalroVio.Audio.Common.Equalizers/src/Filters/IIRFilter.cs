using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Equalizers.Filters;

public abstract partial class IIRFilter : EditableFilter
{
    /// <summary>
    /// States of the components to be set or monitored.
    /// </summary>
    public enum StateDetailsEnum
    {
        Frequency = 0,
        Slope,
        Gain,
        Type,
        Q,
        Flags,
    }

    /// <summary>
    /// Type component that is currently being used.
    /// </summary>
    public ParametricType Type { get; private set; }

    /// <summary>
    /// Frequency component that is currently being used.
    /// </summary>
    public Frequency Frequency { get; private set; }

    /// <summary>
    /// Gain component that is currently being used.
    /// </summary>
    public Common.Components.Gain Gain { get; private set; }

    /// <summary>
    /// Q component that is currently being used.
    /// </summary>
    public Q Q { get; private set; }

    /// <summary>
    /// Slope component that is currently being used.
    /// </summary>
    public Slope Slope { get; protected set; }

    /// <summary>
    /// Basic constructor of the component, accepting only the given parameter
    /// </summary>
    /// <param name="blockId">The block id</param>
    /// <param name="components">The components</param>
    /// <param name="parent">The parent of the component</param>
    public IIRFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
    {
    }

    /// <summary>
    /// Raised only for the duration of SetStatus, so the Type handler can tell a status load apart
    /// from a user edit and leave Q as loaded.
    /// </summary>
    private bool m_isSettingStatus = false;
    protected override void InitializeComponents()
    {
        base.InitializeComponents();
        
        // Each component is created and added before any handler is attached, so the initial state
        // assignments do not fire invalidation or re-evaluation.
        Type = GetTypeComponent();
        AddComponent(Type);
        Frequency = GetFrequencyComponent();
        AddComponent(Frequency);
        Gain = GetGainComponent();
        // Resets Gain's encoder and decoder to default before the component is added.
        Gain.ResetEncDecToDefault();
        AddComponent(Gain);
        Q = GetQComponent();
        AddComponent(Q);
        Slope = GetSlopeComponent();
        AddComponent(Slope);

        Frequency.PropertyChanged += InvalidateOnParameterChanged;
        Frequency.PropertyChanged += OnPropertyChanged;
        
        // Switching to a high or low shelf forces Q to 0.7, except while the filter is
        // initializing or a status is being applied, where the stored Q must survive.
        Type.ExecuteOnEditableStateChanged(delegate
        {
            InvalidateCoefficients();
            if (Type.EditableState == ParametricFilterType.HIGH_SHELF
                || Type.EditableState == ParametricFilterType.LOW_SHELF)
            {
                if (!IsInitializing() && !m_isSettingStatus)
                {
                    // Setting Q here raises Q's own change handlers, so the coefficients are
                    // invalidated a second time and the editable states are re-evaluated.
                    Q.EditableState = 0.7;
                }
            }
        });
        Type.PropertyChanged += OnPropertyChanged;
        
        Gain.PropertyChanged += InvalidateOnParameterChanged;
        Gain.PropertyChanged += OnPropertyChanged;
        
        Q.PropertyChanged += InvalidateOnParameterChanged;
        // Q goes through its own handler, which currently only forwards to OnPropertyChanged.
        Q.PropertyChanged += OnQPropertyChanged;
        
        Slope.PropertyChanged += InvalidateOnParameterChanged;
        Slope.PropertyChanged += OnPropertyChanged;
    }

    /// <summary>
    /// Only the OnPropertyChanged and OnQPropertyChanged handlers are detached here; the
    /// InvalidateOnParameterChanged subscriptions and the Type editable-state callback stay
    /// attached.
    /// </summary>
    protected override void DisposeComponents()
    {
        Frequency.PropertyChanged -= OnPropertyChanged;
        Type.PropertyChanged -= OnPropertyChanged;
        Gain.PropertyChanged -= OnPropertyChanged;
        Q.PropertyChanged -= OnQPropertyChanged;
        Slope.PropertyChanged -= OnPropertyChanged;

        base.DisposeComponents();
    }

    /// <summary>
    /// Invoke command, based on passed value
    /// </summary>
    /// <param name="value">The given value</param>
    public virtual void TypeInvokeCommand(ParametricFilterType value)
    {
        InvokeCommand(new SetTypeShort((short)value, $"{GetBlockPath()}.{nameof(Type)}"));
    }

    /// <summary>
    /// Invoke command, based on passed value
    /// </summary>
    /// <param name="value">The given value</param>
    public virtual void FrequencyInvokeCommand(double value)
    {
        InvokeCommand(new SetFrequency(value, $"{GetBlockPath()}.{nameof(Frequency)}"));
    }

    /// <summary>
    /// Invoke command, based on passed value
    /// </summary>
    /// <param name="value">The given value</param>
    public virtual void GainInvokeCommand(double value)
    {
        InvokeCommand(new SetGain(value, $"{GetBlockPath()}.{nameof(Gain)}"));
    }

    /// <summary>
    /// Invoke command, based on passed value
    /// </summary>
    /// <param name="value">The given value</param>
    public virtual void SlopeInvokeCommand(double value)
    {
        InvokeCommand(new SetSlope(value, $"{GetBlockPath()}.{nameof(Slope)}"));
    }

    /// <summary>
    /// Invoke command, based on passed value
    /// </summary>
    /// <param name="value">The given value</param>
    public virtual void QInvokeCommand(double value)
    {
        InvokeCommand(new SetQ(value, $"{GetBlockPath()}.{nameof(Q)}"));
    }

    /// <summary>
    /// Invoke command towards the DSP to enabling/disabling
    /// </summary>
    /// <param name="value">True to enable, false to disable. </param>
    public override void EnableInvokeCommand(bool value)
    {
        // On enable, every parameter is sent again before the enable command, so the processor
        // holds the current settings by the time the filter turns on.
        if (value)
        {
            Frequency.InvokeCommand(Frequency.EditableState);
            Type.InvokeCommand(Type.EditableState);
            Gain.InvokeCommand(Gain.EditableState);
            Q.InvokeCommand(Q.EditableState);
            Slope.InvokeCommand(Slope.EditableState);
        }
        InvokeCommand(new SetEnable(value, $"{GetBlockPath()}.{nameof(Enable)}"));
    }

    /// <summary>
    /// The method that need to be implemented that will compute the coefficients when the filter is invalidated
    /// </summary>
    protected override IFilterCoefficients ComputeCoefficients()
    {
        // The coefficients depend on exactly the five values listed in GetCacheKey; if a parameter
        // is added to one of these two methods, it must be added to the other too, or cached
        // coefficients go stale.
        return Helpers.Parametric.GetCoefficients(FiltersDefinition.BIQUADRATIC, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
    }

    /// <summary>
    /// Gets the values of the components which result into the calculation of the coefficients
    /// </summary>
    public override CacheKey GetCacheKey()
    {
        return new CacheKey(FiltersDefinition.BIQUADRATIC, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
    }

    /// <summary>
    /// Event handler for property changed events of the components
    /// </summary>
    /// <param name="sender">The sender of the event</param>
    /// <param name="e">The property changed event args</param>
    private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only EditableState changes trigger re-evaluation; other property notifications are
        // ignored.
        if (e.PropertyName.Equals("EditableState"))
        {
            ReEvaluateEditableStates();
        }
    }

    /// <summary>
    /// Event handler for property changed events of the Q component
    /// </summary>
    /// <param name="sender">The sender of the event</param>
    /// <param name="e">The property changed event args</param>
    private void OnQPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        OnPropertyChanged(sender, e);
    }

    /// <summary>
    /// Re-evaluates the editable state of all components
    /// </summary>
    /// <remarks>
    /// Useful when the editable state is based on logic such as the state editable of other components.
    /// </remarks>
    protected void ReEvaluateEditableStates()
    {
        // Every component is re-evaluated whenever any one changes, because a component's editable
        // state may depend on the others.
        Type.ReEvaluateEditableState();
        Frequency.ReEvaluateEditableState();
        Gain.ReEvaluateEditableState();
        Slope.ReEvaluateEditableState();
        Q.ReEvaluateEditableState();
    }

    /// <summary>
    /// Type is reset last. Because the filter has finished initializing, moving Type to a shelf
    /// default can make the Type handler overwrite the Q default just applied with 0.7.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        // Each component is checked for null because Reset may run before InitializeComponents has
        // created them.
        if (Frequency != null && Frequency.StateDetails != null)
        {
            Frequency.EditableState = Frequency.StateDetails.Default;
        }
        if (Q != null && Q.StateDetails != null)
        {
            Q.EditableState = Q.StateDetails.Default;
        }
        if (Slope != null && Slope.StateDetails != null)
        {
            Slope.EditableState = Slope.StateDetails.Default;
        }
        if (Gain != null && Gain.StateDetails != null)
        {
            Gain.EditableState = Gain.StateDetails.Default;
        }
        if (Type != null && Type.StateDetails != null)
        {
            Type.EditableState = Type.StateDetails.Default;
        }
    }

    /// <summary>
    /// Abstract implementation basically syncs the components involved in the processing of the filter
    /// </summary>
    protected override void InnerSync(IFilter basedOn)
    {
        // Any IEqualizerFilter supplies Frequency, Slope and Enable; Gain, Q and Type are copied
        // only when the source is also parametric, otherwise they keep their current values.
        IEqualizerFilter equalizerFilter = (IEqualizerFilter)basedOn;
        Frequency.EditableState = equalizerFilter.Frequency.EditableState;
        Slope.EditableState = equalizerFilter.Slope.EditableState;
        Enable.EditableState = equalizerFilter.Enable.EditableState;

        if (basedOn is IParametricFilter parametricFilter)
        {
            Gain.EditableState = parametricFilter.Gain.EditableState;
            Q.EditableState = parametricFilter.Q.EditableState;
            // Type is copied after Q, so if the new type is a shelf, the Type handler can replace
            // the copied Q with 0.7 when no status is being applied.
            Type.EditableState = parametricFilter.Type.EditableState;
        }
    }

    /// <summary>
    /// Abstract implementation basically checking if the given filter's components are equal to the components involved in the processing of the filter
    /// </summary>
    protected override bool InnerIsProcessingEqual(IFilter otherFilter)
    {
        // The cast succeeds because CanCheckProcessingFrom admits only IParametricFilter.
        IParametricFilter other = (IParametricFilter)otherFilter;
        return (Frequency.EditableState == other.Frequency.EditableState)
                && (Slope.EditableState == other.Slope.EditableState)
                && (Enable.EditableState == other.Enable.EditableState)
                && (Gain.EditableState == other.Gain.EditableState)
                && (Q.EditableState == other.Q.EditableState)
                && (Type.EditableState == other.Type.EditableState);
    }

    /// <summary>
    /// The method checks if the processing of the current filter can be compared with the given filter
    /// </summary>
    protected override bool CanCheckProcessingFrom(IFilter filter)
    {
        return filter is IParametricFilter;
    }

    /// <summary>
    /// The method checks if the current filter can sync from the given filter
    /// </summary>
    protected override bool CanSyncFrom(IFilter filter)
    {
        // Syncing is allowed from any equalizer filter, but comparing processing state is not; see
        // InnerSync for which values a non-parametric source leaves untouched.
        return filter is IEqualizerFilter;
    }

    public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.NONE)
    {
        // The flag is not cleared when base.SetStatus throws, so after an exception later type
        // changes would keep skipping the shelf Q reset.
        m_isSettingStatus = true;
        base.SetStatus(status, operation);
        m_isSettingStatus = false;
    }
}
