/*
 * Implements the channel's peak limiter on top of `Limiter`. Each of the five base settings is
 * bound to its peak-limiter descriptor, and each change is sent to the device as a KDSP command
 * through the amplifier. The settings map to the `PeakLimiter` fields of
 * `ChannelParametersCollection`, both for presets and for device status reports. Two extra
 * editable components, `IsLinked` and `LinkMultiplier`, have no device command attached; they are
 * stored and restored only through the status registry, with a fallback to `LegacyPawHelper`.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.KDSPSeries
{

public sealed class PeakLimiter : Limiter
{

    /// <summary>
    /// The constructor is internal, so instances are created inside this assembly and then attached
    /// with `_Initialize`.
    /// </summary>
    internal PeakLimiter()
    {
    }

    public EditableComponent<bool>   IsLinked { get; private set; }
    public EditableComponent<double> LinkMultiplier { get; private set; }
    
    protected override Audio.Components.Details.BooleanStateDetails         GetEnableStateDetails()
    {
        // Details come from the amplifier model, looked up by a singleton descriptor; this
        // requires `Channel` to be set first.
        return(Channel.Module.Amplifier.Model.GetStateDetails<Audio.Components.Details.BooleanStateDetails> (PeakLimiterEnableStateDescriptor.Instance));
    }

    protected override Audio.Components.Details.NumericalChangeableStateDetails GetThresholdStateDetails()
    {
        return(Channel.Module.Amplifier.Model.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails> (PeakLimiterThresholdStateDescriptor.Instance));
    }

    protected override Audio.Components.Details.NumericalChangeableStateDetails GetAttackTimeStateDetails()
    {
        return(Channel.Module.Amplifier.Model.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails> (PeakLimiterAttackTimeStateDescriptor.Instance));
    }

    protected override Audio.Components.Details.NumericalChangeableStateDetails GetDecayTimeStateDetails()
    {
        return(Channel.Module.Amplifier.Model.GetStateDetails<Audio.Components.Details.NumericalChangeableStateDetails> (PeakLimiterDecayTimeStateDescriptor.Instance));
    }

    protected override Audio.Components.Details.EnumerableStateDetails<LockingType> GetLockingStateDetails()
    {
        return(Channel.Module.Amplifier.Model.GetStateDetails<Audio.Components.Details.EnumerableStateDetails<LockingType>>(PeakLimiterLockingStateDescriptor.Instance));
    }

    /// <summary>
    /// Yields the five base settings first, then `LinkMultiplier` and `IsLinked`, for seven
    /// components in all.
    /// </summary>
    protected override IEnumerable<IComponent> GetComponents()
    {
        foreach (IComponent component in base.GetComponents())
        {
            yield return component;
        }

        yield return LinkMultiplier;
        yield return IsLinked;
    }
    
    protected override void InitializeComponents()
    {
        // The base components are built first, so the two extras are added after the remote-backed
        // settings.
        base.InitializeComponents();
        
        // Plain editable components with no resynchronize callback, so no command in this class
        // sends them to the device. They default to false and 16.
        IsLinked        = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(IsLinked) };
        LinkMultiplier  = new EditableComponent<double>(this, new StateDetails<double>(16)) { Name = nameof(LinkMultiplier) };
    }
    
    protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
    {
        // Presets take the editable (local) values, not the last values reported by the device.
        collection.IsPeakLimiterEnabled              = Enable.EditableState;
        collection.PeakLimiter.Threshold             = Threshold.EditableState;
        collection.PeakLimiter.AttackTime            = AttackTime.EditableState;
        collection.PeakLimiter.DecayTime             = DecayTime.EditableState;
        collection.Locking.PeakLimiter               = Locking.EditableState;
    }
    
    public override BaseStatus GetStatus(StatusOperation operation)
    {
        BaseStatus status = base.GetStatus(operation);
        status.Registry["IsLinked"        ] = IsLinked.EditableState;
        status.Registry["LinkMultiplier"  ] = LinkMultiplier.EditableState;
        return(status);
    }

    public override void SetStatus(BaseStatus status, StatusOperation operation)
    {
        // Runs even when the base method returned early through its byte-array path, so the two
        // extra keys are still looked up.
        base.SetStatus(status, operation);

        // If the key is missing, `LegacyPawHelper` is tried instead. If neither source has a
        // value, the current state is kept.
        if (status.Registry.TryGetValue("IsLinked", out bool isLinked))
        {
            IsLinked.EditableState = isLinked;
        }
        else
        {
            if (LegacyPawHelper.TryRetrieveValue<PeakLimiter, bool>(this, "IsLinked", out bool isLinkedEditableState))
            {
                IsLinked.EditableState = isLinkedEditableState;
            }
        }
        
        if (status.Registry.TryGetValue("LinkMultiplier", out double linkMultiplier))
        {
            LinkMultiplier.EditableState = linkMultiplier;
        }
        else
        {
            if (LegacyPawHelper.TryRetrieveValue<PeakLimiter, double>(this, "LinkMultiplier", out double linkMultiplierEditableState))
            {
                LinkMultiplier.EditableState = linkMultiplierEditableState;
            }
        }
    }

    protected override string GetContainerName()
    {
        return("Peak limiter");
    }

    protected override string GetContainerDescription()
    {
        return("The state of the peak limiter");
    }



    protected override void OnResynchronizeEnable(bool value)
    {
        ((KDSPAmplifier) Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new Audio.Common.Commands.KDSP.Channel.PeakLimiter.SetEnable(Channel._GetDSPIdentifier(), value));
    }

    protected override void OnResynchronizeThreshold(double value)
    {
        ((KDSPAmplifier) Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new Audio.Common.Commands.KDSP.Channel.PeakLimiter.SetThreshold(Channel._GetDSPIdentifier(), value));
    }

    protected override void OnResynchronizeAttackTime(double value)
    {
        ((KDSPAmplifier) Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new Audio.Common.Commands.KDSP.Channel.PeakLimiter.SetAttackTime(Channel._GetDSPIdentifier(), value));
    }

    protected override void OnResynchronizeDecayTime(double value)
    {
        ((KDSPAmplifier) Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new Audio.Common.Commands.KDSP.Channel.PeakLimiter.SetDecayTime(Channel._GetDSPIdentifier(), value));
    }

    protected override void OnResynchronizeLocking(LockingType value)
    {
        // Locking is set for the whole channel at once, so the current channel locking parameters
        // are fetched first. Only the peak-limiter entry is replaced, and the full collection is
        // sent so that the other entries keep their values.
        ChannelLockingParametersCollection channelLockingParametersCollection = Channel._GetChannelLockingParameters();
        channelLockingParametersCollection.PeakLimiter = value;
        ((KDSPAmplifier) Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new Audio.Common.Commands.PresetLocking.KDSP.SetChannelLocking(Channel._GetDSPIdentifier(), channelLockingParametersCollection));
    }
    
    
    
    /// <summary>
    /// Records the values the device reported as remote state only, leaving edits untouched. It
    /// always reports the operation as handled.
    /// </summary>
    protected override bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation)
    {
        SetEnableRemoteState(operation.Parameters.IsPeakLimiterEnabled);
        SetThresholdRemoteState(operation.Parameters.PeakLimiter.Threshold);
        SetAttackTimeRemoteState(operation.Parameters.PeakLimiter.AttackTime);
        SetDecayTimeRemoteState(operation.Parameters.PeakLimiter.DecayTime);
        SetLockingRemoteState(operation.Parameters.Locking.PeakLimiter);
        return(true);
    }
    
    /// <summary>
    /// Writes the imported values into the editable state. Whether this also triggers
    /// synchronization depends on the registration made by the base `InitializeComponents`.
    /// </summary>
    protected override void OnImportParameters(ChannelParametersCollection collection)
    {
        Enable.EditableState        = collection.IsPeakLimiterEnabled;
        Threshold.EditableState     = collection.PeakLimiter.Threshold;
        AttackTime.EditableState    = collection.PeakLimiter.AttackTime;
        DecayTime.EditableState     = collection.PeakLimiter.DecayTime;
        Locking.EditableState       = collection.Locking.PeakLimiter;
    }
}

}
