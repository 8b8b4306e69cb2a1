using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Ipal.Interfaces;
using DalroVio.Entities.Components.Base;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Ipal.IPAL.ViewModels;

/// <summary>
/// ViewModel to be bound to <see cref="GeneralOption"/>
/// </summary>
public class GeneralOptionsViewModel : DalroVio.Audio.Common.Windows.ViewModels.BaseBlockViewModel<IPALChannel>, IViewModelCanApply
{
    /// <summary>
    /// Gets if the IPAL is able to use the Virtual speaker
    /// </summary>
    public bool CanVitrualSpeaker
    {
        // Re-evaluated on every read; true only when the device model behind this channel's
        // amplifier implements IHaveVirtualSpeaker.
        get { return Model.Ipal.Model is IHaveVirtualSpeaker; }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.CurrentLimiter"/>
    /// </summary>
    public IPALLimiterViewModel CurrentLimiter { get; private set; }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.CurrentClamp"/>
    /// </summary>
    public IPALLimiterViewModel CurrentClamp { get; private set; }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.IsExternalGainDisabled"/>
    /// </summary>
    public BooleanComponentWithApplyViewModel<RemoteableComponent.WithCommand<bool>> DisableExtGain 
    { 
        // Fetched through the component on every read rather than cached, so this and IpalMode
        // need no disposal or nulling below.
        get { return Model.IsExternalGainDisabled.GetViewModel<BooleanComponentWithApplyViewModel<RemoteableComponent.WithCommand<bool>>>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.EfficiencyProtection"/>
    /// </summary>
    public IPALEfficiencyProtectionViewModel EfficiencyProtection { get; private set; }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.ExcursionLimiter"/>
    /// </summary>
    public IPALLimiterViewModel ExcursionLimiter { get; private set; }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.Gate"/>
    /// </summary>
    public IPALGateViewModel Gate { get; private set; }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.Mode"/>
    /// </summary>
    public GenericComponentWithApplyViewModel<RemoteableComponent.WithCommand<ModeIPAL>, ModeIPAL> IpalMode
    {
        get { return Model.Mode.GetViewModel<GenericComponentWithApplyViewModel<RemoteableComponent.WithCommand<ModeIPAL>, ModeIPAL>>(); }
    }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.PowerLimiter"/>
    /// </summary>
    public IPALLimiterViewModel PowerLimiter { get; private set; }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.VoltagePeakLimiter"/>
    /// </summary>
    public IPALLimiterViewModel VoltagePeakLimiter { get; private set; }

    /// <summary>
    /// Gets the ViewModel for <see cref="IPALChannel.VoltageRMSLimiter"/>
    /// </summary>
    public IPALLimiterViewModel VoltageRmsLimiter { get; private set; }

    /// <inheritdoc />
    protected override void DisposeComponents()
    {
        // Only the child view models created in OnModelAssigned are disposed here; calling this
        // before a model is assigned would hit null references.
        CurrentLimiter.Dispose();
        CurrentClamp.Dispose();
        PowerLimiter.Dispose();
        ExcursionLimiter.Dispose();
        Gate.Dispose();
        VoltageRmsLimiter.Dispose();
        VoltagePeakLimiter.Dispose();
        EfficiencyProtection.Dispose();

        base.DisposeComponents();
    }

    /// <inheritdoc />
    protected override void DisposeReferences()
    {
        // Runs after DisposeComponents, so the children are already disposed when their references
        // are dropped.
        CurrentLimiter = null;
        CurrentClamp = null;
        PowerLimiter = null;
        ExcursionLimiter = null;
        Gate = null;
        VoltageRmsLimiter = null;
        VoltagePeakLimiter = null;
        EfficiencyProtection = null;

        base.DisposeReferences();
    }

    /// <inheritdoc />
    protected override void OnModelAssigned()
    {
        base.OnModelAssigned();

        // Current limiter, current clamp and power limiter hide their enable switch; the remaining
        // limiters keep the default of showing it.
        CurrentLimiter = new IPALLimiterViewModel { Model = Model.CurrentLimiter, ShowEnable = false };
        CurrentClamp = new IPALLimiterViewModel { Model = Model.CurrentClamp, ShowEnable = false};
        PowerLimiter = new IPALLimiterViewModel { Model = Model.PowerLimiter, ShowEnable = false };
        ExcursionLimiter = new IPALLimiterViewModel { Model = Model.ExcursionLimiter };
        Gate = new IPALGateViewModel { Model = Model.Gate };
        VoltageRmsLimiter = new IPALLimiterViewModel { Model = Model.VoltageRMSLimiter };
        VoltagePeakLimiter = new IPALLimiterViewModel { Model = Model.VoltagePeakLimiter };
        EfficiencyProtection = new IPALEfficiencyProtectionViewModel { Model = Model.EfficiencyProtection };
    }

    /// <inheritdoc />
    public void Reset()
    {
        CurrentLimiter.Reset();
        CurrentClamp.Reset();
        PowerLimiter.Reset();
        // These two components have no child view model, so their pending values are reset
        // directly from the model's editable state.
        DisableExtGain.Value = Model.IsExternalGainDisabled.EditableState;
        IpalMode.Value = Model.Mode.EditableState;
        ExcursionLimiter.Reset();
        Gate.Reset();
        VoltageRmsLimiter.Reset();
        VoltagePeakLimiter.Reset();
        EfficiencyProtection.Reset();
    }

    /// <inheritdoc />
    public void Apply()
    {
        // Every block is applied whether or not it has pending edits; each child decides for
        // itself what to send.
        CurrentLimiter.Apply();
        CurrentClamp.Apply();
        PowerLimiter.Apply();
        IpalMode.Apply();
        DisableExtGain.Apply();
        ExcursionLimiter.Apply();
        Gate.Apply();
        VoltageRmsLimiter.Apply();
        VoltagePeakLimiter.Apply();
        EfficiencyProtection.Apply();
    }

    /// <inheritdoc />
    public bool ShouldApply()
    {
        // Short-circuits on the first block with pending edits, so later blocks are not queried
        // once one is found.
        return CurrentLimiter.ShouldApply() || CurrentClamp.ShouldApply() || PowerLimiter.ShouldApply() || 
               IpalMode.ShouldApply() || DisableExtGain.ShouldApply() || ExcursionLimiter.ShouldApply() || 
               Gate.ShouldApply() || VoltageRmsLimiter.ShouldApply() || 
               VoltagePeakLimiter.ShouldApply() || EfficiencyProtection.ShouldApply();
    }
}
