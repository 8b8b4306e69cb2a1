/*
 * Runs as a module inside a KAmplifier and adds four remote components to those of the base
 * module: three boolean health flags and an editable idle time. InitializeComponents builds them
 * from state details supplied by the amplifier's model. Status and voltage updates write device
 * values into them only after the base handler accepts the operation, and a link loss invalidates
 * them. Setting the idle time sends one parameter command that bundles the current editable values
 * of both channels and of the amplifier. General locking updates are passed on to each channel.
 */
using System;
using System.Collections.Generic;

using DalroVio;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.PresetLocking;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;

namespace DalroVio.Audio.Models.KSeries
{
  public class KModule : Module
  {
    public RemoteableComponent.WithCommand<Double> IdleTime { get; private set; }
    public RemoteComponent<Boolean> VAuxOk { get; private set; }
    public RemoteComponent<Boolean> IGBTOk { get; private set; }
    public RemoteComponent<Boolean> BoostOk { get; private set; }

    /// <summary>
    /// Wraps the base enumeration so that the iterator below can yield the base components first.
    /// </summary>
    private IEnumerable<IComponent> GetBaseComponents()
    {
      return base.GetComponents();
    }


    protected override IEnumerable<IComponent> GetComponents()
    {
      foreach (var component in this.GetBaseComponents())
        yield return component;

      yield return BoostOk;
      yield return IdleTime;
      yield return IGBTOk;
      yield return VAuxOk;
    }


    protected override void Initialize()
    {
      // The idle-time command below casts Amplifier to KAmplifier, so any other amplifier type is
      // rejected here.
      if (!(this.Amplifier is KAmplifier))
        throw new InvalidOperationException("KModule component container can be only used inside a KAmplifier component container");
    }


    protected override void InitializeComponents()
    {
      base.InitializeComponents();

      // The amplifier's model must implement both interfaces, or this cast throws
      // InvalidCastException.
      IProvideStateDetails modelProvider = (IProvideStateDetails)(((IComponentAwareEntityModel)this.Amplifier.Model));

      this.BoostOk = new RemoteComponent<Boolean>(this, modelProvider.GetStateDetails<EnumerableStateDetails<Boolean>>(BoostOkStateDescriptor.Instance), "BoostOk");
      // Commands are only allowed while the amplifier is not initializing.
      this.IdleTime = new RemoteableComponent.WithCommand<Double>(this,
        modelProvider.GetStateDetails<NumericalChangeableStateDetails>(IdleTimeStateDescriptor.Instance),
        delegate(Double value)
        {
          KAmplifier amplifier = (KAmplifier)(this.Amplifier);
          // Channel 0 is treated as the input and channel 1 as the output. The module therefore
          // needs at least two channels, and both must be KChannel.
          KChannel input = (KChannel)(this.Channels[0]);
          KChannel output = (KChannel)(this.Channels[1]);

          // The command carries every parameter at once, so all values except the new idle time
          // come from the current editable states. The double is truncated by the UInt16 cast, so
          // 12.7 is sent as 12.
          amplifier.InvokeCommandAndUpdateCounter(new SetKParameters(
            (Byte)input.InputGain.EditableState,
            (Byte)output.InputGain.EditableState,
            input.ClipLimiterEnable.EditableState,
            output.ClipLimiterEnable.EditableState,
            input.GateEnable.EditableState,
            output.GateEnable.EditableState,
            (Byte)input.MaxOutputVoltage.EditableState,
            (Byte)output.MaxOutputVoltage.EditableState,
            (Byte)amplifier.MaxMainsCurrent.EditableState,
            (UInt16)value
            ));
        },
        () => !(this.Amplifier.IsInitializing), "IdleTime");
      this.IGBTOk = new RemoteComponent<Boolean>(this, modelProvider.GetStateDetails<EnumerableStateDetails<Boolean>>(IGBTOkStateDescriptor.Instance), "IGBTOk");
      this.VAuxOk = new RemoteComponent<Boolean>(this, modelProvider.GetStateDetails<EnumerableStateDetails<Boolean>>(VAuxOkStateDescriptor.Instance), "VAuxOk");
    }


    protected override void OnLinkDown()
    {
      base.OnLinkDown();

      this.BoostOk.InvalidateRemoteState();
      this.IdleTime.InvalidateRemoteState();
      this.IGBTOk.InvalidateRemoteState();
      this.VAuxOk.InvalidateRemoteState();
    }



    #region Handle Operations
    protected override Boolean OnUpdateStatusOperation(UpdateStatus operation)
    {
      // The cast runs before the base handler, so a status that is not advanced throws even when
      // the base rejects the operation.
      var status = (AdvancedModuleStatus)operation.Status.Modules[Index];

      if (base.OnUpdateStatusOperation(operation))
      {
        // Only the idle time comes from module status. The health flags are set from the voltage
        // update below.
        this.IdleTime.UpdateRemoteState(status.IdleTime);

        return true;
      }

      return false;
    }


    protected override Boolean OnUpdateVoltagesOperation(UpdateVoltages operation)
    {
      if (base.OnUpdateVoltagesOperation(operation))
      {
        var status = (AdvancedVoltagesStatus)operation.Status;

        this.IGBTOk.UpdateRemoteState(status.IsIGBTOk);
        this.BoostOk.UpdateRemoteState(status.IsBoostOk);
        this.VAuxOk.UpdateRemoteState(status.IsVAuxOk);

        return true;
      }

      return false;
    }


    internal Boolean _UpdateGeneralLockingOperationHandler(UpdateGeneralLocking operation)
    {
      if (this.OnUpdateGeneralLockingOperation(operation))
      {
        Boolean result = false;
        // Every channel is called, even after one returns true. The result is true if any channel
        // handled the operation.
        foreach (KChannel channel in this.Channels)
        {
          result |= channel._UpdateGeneralLockingOperationHandler(operation);
        }

        return result;
      }

      return false;
    }

    /// <summary>
    /// By default the operation is accepted. An override returning false stops it from reaching the
    /// channels.
    /// </summary>
    protected virtual bool OnUpdateGeneralLockingOperation(UpdateGeneralLocking operation)
    {
      return true;
    }

    #endregion
  }
}
