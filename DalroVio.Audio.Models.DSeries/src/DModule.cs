/*
 * Extends a module with negative and positive bus voltage components. InitializeComponents builds
 * both from the amplifier model's state details after base initialization. GetComponents lists
 * them after the base components. When the link goes down, both are invalidated. When the base
 * accepts an UpdateVoltages operation, both take their values from the status arrays at this
 * module's Index.
 */
using System.Collections.Generic;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

// ReSharper disable InconsistentlySynchronizedField

namespace DalroVio.Audio.Models.DSeries;

public class DModule : Module
{
   #region CONSTRUCTORS

   protected internal DModule(DChannel[] channels)
      : base(channels)
   {
   }

   #endregion

   #region PROPERTIES

   public RemoteComponent<double> NegativeBusVoltage { get; private set; }

   public RemoteComponent<double> PositiveBusVoltage { get; private set; }

   public new DChannel[] Channels => (DChannel[])base.Channels;

   #endregion

   #region METHODS

   private IEnumerable<IComponent> GetBaseComponents()
   {
      return base.GetComponents();
   }

   protected override IEnumerable<IComponent> GetComponents()
   {
      // Base components come first, followed by the two voltages, which stay null until
      // InitializeComponents has run.
      foreach (var component in GetBaseComponents())
      {
         yield return component;
      }

      yield return NegativeBusVoltage;
      yield return PositiveBusVoltage;
   }

   protected override void InitializeComponents()
   {
      base.InitializeComponents();

      // Runs after base initialization; the Amplifier's Model must be an IComponentAwareEntityModel.
      var model = (IComponentAwareEntityModel)Amplifier.Model;

      NegativeBusVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(NegativeBusVoltageStateDescriptor.Instance));
      PositiveBusVoltage = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(PositiveBusVoltageStateDescriptor.Instance));
   }

   protected override void OnLinkDown()
   {
      base.OnLinkDown();

      // Marks both voltages as invalid alongside the base components when the link is lost.
      NegativeBusVoltage.InvalidateRemoteState();
      PositiveBusVoltage.InvalidateRemoteState();
   }

   protected override bool OnUpdateVoltagesOperation(UpdateVoltages operation)
   {
      // Voltages change only if the base accepts the operation; e.g. Index 1 reads element 1 of
      // each bus voltage array.
      if (base.OnUpdateVoltagesOperation(operation))
      {
         NegativeBusVoltage.UpdateRemoteState(operation.Status.NegativeBusVoltages[Index]);
         PositiveBusVoltage.UpdateRemoteState(operation.Status.PositiveBusVoltages[Index]);
         return true;
      }

      return false;
   }

   #endregion
}
