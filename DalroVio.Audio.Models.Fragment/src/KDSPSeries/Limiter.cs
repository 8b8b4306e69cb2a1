/*
 * Holds the shared state and lifecycle of a DSP channel limiter, with five remote-backed settings:
 * enable, threshold, attack time, decay time and locking. A subclass supplies the state details,
 * the device commands and the mapping to channel parameter collections. The parent channel calls
 * `_Initialize` once, and that call must come before anything that reads `Channel`. After that,
 * the internal underscore methods let the channel drive each phase: realigning after load, filling
 * presets, applying device status reports and dropping the link. Status export and import go
 * through `GetStatus` and `SetStatus`, which use a keyed registry.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.FastSerialization;

namespace DalroVio.Audio.Models.KDSPSeries
{

/// <summary>
/// Base for KDSP limiters; locking uses the parent channel's lock code rather than a lock of its
/// own.
/// </summary>
public abstract class Limiter : FeatureableComponentContainer,
                                ILockableComponentContainer<ushort>
{

    /// <summary>
    /// Stays null until `_Initialize`; the locker, the parent lookup and the initialization check
    /// all read through it.
    /// </summary>
    public new KDSPChannel                                                      Channel     { get; private set; }
    public RemoteableComponent.WithCommand<bool>                                Enable      { get; private set; }
    public RemoteableComponent.WithCommand<double>                              Threshold   { get; private set; }
    public RemoteableComponent.WithCommand<double>                              AttackTime  { get; private set; }
    public RemoteableComponent.WithCommand<double>                              DecayTime   { get; private set; }
    public RemoteableComponent.WithCommand<LockingType>                         Locking     { get; private set; }

    /// <summary>
    ///     Gets the <see cref="ILockerComponent" /> instance that is currently used for locking this container.
    /// </summary>
    ILockerComponent IProtectedComponentContainer.Locker                        => Locker;

    /// <summary>
    ///     Gets the locker <see cref="IRemoteableComponent{T}" /> that is currently used for locking this container.
    /// </summary>
    public ILockerComponent<ushort> Locker                                      => Channel.ChannelLockCode;

    /// <summary>
    ///     Gets the <see cref="IEditableComponent{T}" /> for <see cref="LockingType" /> instance that is currently used
    ///     for locking this container.
    /// </summary>
    IEditableComponent<LockingType> ILockableComponentContainer.Locking        => Locking;



    public override BaseStatus GetStatus(StatusOperation operation)
    {
        // Locking is boxed as a byte, not as a `LockingType`, so `SetStatus` has to unbox it with
        // `(byte)` before converting to the enum.
        return(new BaseStatus
        {
            Id = StatusHelper.GetContainerFullName(this), 
            Registry = 
            {
                ["Enable"                   ] = Enable.EditableState,
                ["Threshold"                ] = Threshold.EditableState,
                ["AttackTime"               ] = AttackTime.EditableState,
                ["DecayTime"                ] = DecayTime.EditableState,
                ["Locking"                  ] = (byte) Locking.EditableState
            }
        });
    }

    public override void SetStatus(BaseStatus status, StatusOperation operation)
    {
        if (status == null)
        {
            return;
        }

        // A byte-array entry under this key takes priority over the named keys; when it is
        // present, the named keys are never read.
        if (status.Registry.TryGetValue("buflim", out object data) == true)
        {
            if (data is byte[] bytes)
            {
                using (SerializationReader reader = new SerializationReader(bytes))
                {
                    byte version = reader.ReadByte();
                    // Only format version 0 is understood; any other version leaves all five
                    // settings unchanged.
                    if (version != 0)
                    {
                        return;
                    }

                    // The fields are read in a fixed order: a boolean, three doubles, then one
                    // byte for locking. Any writer of this format must use the same order.
                    Enable.EditableState = reader.ReadBoolean();
                    Threshold.EditableState = reader.ReadDouble();
                    AttackTime.EditableState = reader.ReadDouble();
                    DecayTime.EditableState = reader.ReadDouble();
                    Locking.EditableState = (LockingType) reader.ReadByte();
                }
            }

            // The method returns here even when the entry is not a byte array, so nothing is
            // applied in that case.
            return;
        }

        // The indexer and the unboxing casts expect every key to be present with exactly the boxed
        // type written by `GetStatus`. For example, `Locking` must be a byte, not an int.
        Enable.EditableState                = (bool) status.Registry["Enable"];
        Threshold.EditableState             = (double) status.Registry["Threshold"];
        AttackTime.EditableState            = (double) status.Registry["AttackTime"];
        DecayTime.EditableState             = (double) status.Registry["DecayTime"];
        Locking.EditableState               = (LockingType) (byte) status.Registry["Locking"];
    }

    /// <summary>
    /// Enumerates the five limiter settings in declaration order; subclasses extend this sequence.
    /// </summary>
    protected override IEnumerable<IComponent> GetComponents()
    {
        yield return Enable;
        yield return Threshold;
        yield return AttackTime;
        yield return DecayTime;
        yield return Locking;
    }



    /// <summary>
    /// Called once by the owning channel. A second call throws, because `Channel` is already
    /// non-null.
    /// </summary>
    internal void _Initialize(KDSPChannel parent)
    {
        if (Channel != null)
        {
            throw new InvalidOperationException("The Limiter is already initialized");
        }

        // `Channel` must be assigned before the components are built, because the subclass's
        // state-detail getters and `IsNotInitializing` both read `Channel.Module.Amplifier`.
        Channel = parent;
        InitializeComponents();
    }

    protected virtual void InitializeComponents()
    {
        // Each component receives its state details, its resynchronize callback, the
        // `IsNotInitializing` predicate and a display label.
        Enable = new RemoteableComponent.WithCommand<bool>                       (this, GetEnableStateDetails(),        OnResynchronizeEnable,          IsNotInitializing, "Limiter enable"        );
        Threshold = new RemoteableComponent.WithCommand<double>                  (this, GetThresholdStateDetails(),     OnResynchronizeThreshold,       IsNotInitializing, "Limiter threshold"     );
        AttackTime = new RemoteableComponent.WithCommand<double>                  (this, GetAttackTimeStateDetails(),    OnResynchronizeAttackTime,      IsNotInitializing, "Limiter attack time"   );
        DecayTime = new RemoteableComponent.WithCommand<double>                  (this, GetDecayTimeStateDetails(),     OnResynchronizeDecayTime,       IsNotInitializing, "Limiter decay time"    );
        Locking = new RemoteableComponent.WithCommand<LockingType>               (this, GetLockingStateDetails(),       OnResynchronizeLocking,         IsNotInitializing, "Limiter locking"       );

        // Registers the same predicate for editable-state changes, so the amplifier's
        // `IsInitializing` flag also gates synchronization when a value is edited.
        Enable.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        Threshold.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        AttackTime.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        DecayTime.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        Locking.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
    }

    protected internal bool IsNotInitializing()
    {
        // Returns false while the owning amplifier reports that it is initializing.
        return(!Channel.Module.Amplifier.IsInitializing);
    }

    internal void _RealignRemoteStateFromEditableState()
    {
        RealignRemoteStateFromEditableState();
    }

    /// <summary>
    /// Copies each editable value into the remote state, so both sides report the same value. No
    /// resynchronize callback is invoked directly here.
    /// </summary>
    protected virtual void RealignRemoteStateFromEditableState()
    {
        Enable.UpdateRemoteState(Enable.EditableState);
        Threshold.UpdateRemoteState(Threshold.EditableState);
        AttackTime.UpdateRemoteState(AttackTime.EditableState);
        DecayTime.UpdateRemoteState(DecayTime.EditableState);
        Locking.UpdateRemoteState(Locking.EditableState);
    }



    internal void _PopulatePresetParameters(ChannelParametersCollection collection)
    {
        OnPopulatePresetParameters(collection);
    }

    /// <summary>
    /// These helpers let a subclass record values reported by the device as remote state without
    /// touching the editable state.
    /// </summary>
    protected void SetEnableRemoteState(bool value)
    {
        Enable.UpdateRemoteState(value);
    }

    protected void SetThresholdRemoteState(double value)
    {
        Threshold.UpdateRemoteState(value);
    }

    protected void SetAttackTimeRemoteState(double value)
    {
        AttackTime.UpdateRemoteState(value);
    }

    protected void SetDecayTimeRemoteState(double value)
    {
        DecayTime.UpdateRemoteState(value);
    }

    protected void SetLockingRemoteState(LockingType value)
    {
        Locking.UpdateRemoteState(value);
    }
    
    internal void _LinkDown()
    {
        OnLinkDown();
    }

    /// <summary>
    /// When the link drops, the remote state of all five settings is invalidated, because the
    /// device-side values are no longer known.
    /// </summary>
    protected virtual void OnLinkDown()
    {
        Enable.InvalidateRemoteState();
        Threshold.InvalidateRemoteState();
        AttackTime.InvalidateRemoteState();
        DecayTime.InvalidateRemoteState();
        Locking.InvalidateRemoteState();
    }
    
    /// <summary>
    /// Each hook sends one setting to the device; the components call them when resynchronizing.
    /// </summary>
    protected abstract void OnResynchronizeEnable(bool value);
    protected abstract void OnResynchronizeThreshold(double value);
    protected abstract void OnResynchronizeAttackTime(double value);
    protected abstract void OnResynchronizeDecayTime(double value);
    protected abstract void OnResynchronizeLocking(LockingType value);

    protected abstract Audio.Components.Details.BooleanStateDetails         GetEnableStateDetails();
    protected abstract Audio.Components.Details.NumericalChangeableStateDetails GetThresholdStateDetails();
    protected abstract Audio.Components.Details.NumericalChangeableStateDetails GetAttackTimeStateDetails();
    protected abstract Audio.Components.Details.NumericalChangeableStateDetails GetDecayTimeStateDetails();
    protected abstract Audio.Components.Details.EnumerableStateDetails<LockingType> GetLockingStateDetails();
    


    /// <summary>
    /// Returns the subclass's result, which tells the caller whether the status operation was
    /// handled.
    /// </summary>
    internal bool _UpdateChannelStatusOperationHandler(Audio.Common.Operations.KDSP.UpdateChannelStatus operation)
    {
        return(OnUpdateChannelStatusOperation(operation));
    }
    
    protected abstract void OnPopulatePresetParameters(ChannelParametersCollection collection);
    protected abstract bool OnUpdateChannelStatusOperation(Audio.Common.Operations.KDSP.UpdateChannelStatus operation);



    public void ImportParameters(ChannelParametersCollection collection)
    {
        OnImportParameters(collection);
    }

    protected abstract void OnImportParameters(ChannelParametersCollection collection);
    
    

    /// <summary>
    /// Returns null until `_Initialize` has set the channel.
    /// </summary>
    protected override IComponentContainer GetParent()
    {
        return(Channel);
    }
}

}
