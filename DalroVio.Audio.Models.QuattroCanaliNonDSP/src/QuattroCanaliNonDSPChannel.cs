/*
 * Represents one output channel of a four-channel non-DSP amplifier as a set of remote components
 * under a parent device. The constructor needs a parent and an ancestor entity whose model
 * supplies the state details for most components. Attenuation, max output voltage and mute send
 * commands to the parent device when edited, but only while the parent is not initializing. The
 * operation handlers take device reports and copy this channel's entry from each per-channel array
 * into remote state. Meter reports also recompute headroom, and impedance or clip-level changes
 * rebuild the VOut meter's range.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Output;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Blocks;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Descriptors;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP
{
   /// <summary>
   /// Qc series channel Not DSP
   /// </summary>
   /// <seealso cref="DalroVio.Audio.Common.Interfaces.IProvideMeters" />
   /// <seealso cref="DalroVio.Audio.Common.Interfaces.IProvideGainReduction" />
   /// <seealso cref="DalroVio.Audio.Common.Interfaces.IProvideSignalPresence" />
   /// <seealso cref="DalroVio.Audio.Common.Interfaces.IProvideOutputMute" />
   public class QuattroCanaliNonDSPChannel : ComponentContainer, ISupportGlobalIndex, IProvideMeters, IProvideGainReduction, IProvideSignalPresence, IProvideOutputMute, IRackableChannel, ISupportWsMute, IProvideId, IProvideGain, DalroVio.Audio.Common.Interfaces.IProvideOverallMute, DalroVio.Entities.Interfaces.IProvideOverallMute, IProvideRbMute, IProvideHeadroom
   {
      /// <summary>
      /// Headroom bounds in dB, used both for Headroom's state details and for clamping the value
      /// computed in updateFlexaHeadroom.
      /// </summary>
      const double FLEXA_HEADROOM_MAX = 18;
      const double FLEXA_HEADROOM_MIN = -48;
      public IEditableComponent<double> ProvideGain => AttenuationLevel;
      public RemoteComponent<double> GainReduction { get; private set; }

      public RemoteComponent<double> Headroom { get; private set; }

      /// <summary>
      /// GlobalIndex is Index, so the id is the zero-based channel index.
      /// </summary>
      uint IProvideId.MyId => (uint)GlobalIndex;

      public IRemoteComponent<double> VoltageMeter => VOut;
      public IRemoteComponent<double> CurrentMeter => IOut;

      IEditableComponent<bool> IProvideOutputMute.ProvideOutMute => Mute;

      /// <summary>
      /// This channel never reports an overall or group mute, and it has no description for one.
      /// </summary>
      public bool OverallGroupMute => false;
      public bool OverallMute => false;
      public string OverallMuteDescription => null;
      public IEditableComponent<bool> ProvideMute => Mute;

      public RemoteComponent<bool> SignalPresence { get; private set; }
      public bool IsAvailable => true;

      /// <summary>
      /// The index is fixed at construction and cannot be reassigned through this interface.
      /// </summary>
      public int GlobalIndex { get => Index; set => throw new NotSupportedException(); }

      /// <summary>
      /// One-based for display, so Index 0 is shown as 1.
      /// </summary>
      public int GlobalIndexForUser => GlobalIndex + 1;

      public IComponentContainer Parent { get; private set; }

      public int Index { get; private set; }

      public RemoteComponent<double> VOut { get; private set; }
      public RemoteComponent<double> VOutRMS { get; private set; }
      public RemoteComponent<double> IOut { get; private set; }
      public RemoteComponent<double> IOutRMS { get; private set; }
      public RemoteComponent<double> POut { get; private set; }
      public RemoteComponent<double> POutMean { get; private set; }
      public RemoteComponent<double> PotGain { get; private set; }
      public RemoteComponent<bool> HPFEnableStatus { get; private set; }
      public RemoteComponent<bool> ClippingStatus { get; private set; }

      public RemoteComponent<bool> IsFault { get; private set; }
      public RemoteComponent<bool> IsVRailFault { get; private set; }
      public RemoteComponent<bool> IsOverTemperature { get; private set; }
      public RemoteComponent<bool> IsSOAThermalActive { get; private set; }

      public RemoteComponent<CutOffFrequency> CutOffFrequency { get; private set; }
      public RemoteComponent<ImpedanceLevel> ImpedanceLevel { get; private set; }
      public RemoteComponent<VoltageClipLevel> VoltageClipLevel { get; private set; }
      public RemoteableComponent.WithCommand<double> AttenuationLevel { get; private set; }
      public RemoteableComponent.WithCommand<double> MaxOutputVoltageLevel { get; private set; }

      public RemoteableComponent.WithCommand<bool> Mute { get; private set; }

      /// <summary>
      /// This is looked up again on each access: it is the first rails container among the parent's
      /// children whose channel list includes this Index, or null if there is none.
      /// </summary>
      public RailsContainer Rails => Parent.FindChildren<RailsContainer>().FirstOrDefault(x => x.RailsChannelsIndex.Contains(Index));

      /// <summary>
      /// Channels 0 and 1 share the Ch12 sensor, and channel 2 and above use Ch34. The parent must
      /// be a QuattroCanaliNonDSP or the cast throws.
      /// </summary>
      public RemoteComponent<double> ChannelTemperature => Index >= 2 ? ((QuattroCanaliNonDSP)Parent).Ch34Temperature : ((QuattroCanaliNonDSP)Parent).Ch12Temperature;

      /// <summary>
      /// Initializes a new instance of the <see cref="QuattroCanaliNonDSPChannel" /> class.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="index">The channel index.</param>
      /// <exception cref="ArgumentOutOfRangeException"></exception>
      public QuattroCanaliNonDSPChannel(IComponentContainer parent, int index)
      {
         // A null parent is rejected with ArgumentOutOfRangeException before any component is
         // built.
         if (parent is null)
         {
            throw new ArgumentOutOfRangeException(nameof(parent));
         }

         // Parent and Index must be set before InitializeComponents, which walks up from this
         // container and reads Parent in UpdateMaxOutputVoltageValue.
         Parent = parent;
         Index = index;

         InitializeComponents();
      }
      /// <summary>
      /// Attached to ImpedanceLevel and VoltageClipLevel. It reacts only to RemoteState changes, so
      /// other property notifications do not rebuild the VOut range.
      /// </summary>
      void updateMaxOutputVoltageValueFromPropertChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
         if (e.PropertyName == "RemoteState")
         {
            UpdateMaxOutputVoltageValue();
         }
      }

      void InitializeComponents()
      {      
         // The nearest ancestor that is an entity must exist, and its model must be
         // BaseNcanaliNoDspModel, because that model provides the state details and descriptors
         // used below.
         if (this.ParentOrDefault<IComponentContainer>(x => x is IEntity) is not IEntity entity)
         {
            throw new InvalidOperationException("The Channel requires a parent entity");
         }

         if (entity.Model is not BaseNcanaliNoDspModel model)
         {
            throw new InvalidOperationException("The model does not support components");
         }

         // Status flags start as false with plain boolean details instead of model-provided ones.
         IsFault = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
         IsOverTemperature = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
         IsVRailFault = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
         IsSOAThermalActive = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
         ClippingStatus = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
         SignalPresence = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
         HPFEnableStatus = new RemoteComponent<bool>(this, new BooleanStateDetails(false));
         CutOffFrequency = new RemoteComponent<CutOffFrequency>(this, new StateDetails<CutOffFrequency>(DalroVio.Audio.Common.QuattroCanaliNonDSP.CutOffFrequency.Hz20));
         ImpedanceLevel = new RemoteComponent<ImpedanceLevel>(this, new StateDetails<DalroVio.Audio.Common.QuattroCanaliNonDSP.ImpedanceLevel>(DalroVio.Audio.Common.QuattroCanaliNonDSP.ImpedanceLevel.Two_Ohms));
         // Subscribed right after creation. The initial VOut range is set by the final
         // UpdateMaxOutputVoltageValue call, because VOut does not exist yet at this point.
         ImpedanceLevel.PropertyChanged += updateMaxOutputVoltageValueFromPropertChanged;
         VoltageClipLevel = new RemoteComponent<VoltageClipLevel>(this, new StateDetails<DalroVio.Audio.Common.QuattroCanaliNonDSP.VoltageClipLevel>(DalroVio.Audio.Common.QuattroCanaliNonDSP.VoltageClipLevel._8_3_Volt_Peak));
         VoltageClipLevel.PropertyChanged += updateMaxOutputVoltageValueFromPropertChanged;
         // Each instantaneous meter and its RMS or mean counterpart share one descriptor. PotGain
         // below reuses the attenuation descriptor.
         VOut = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ChannelMeterVOutStateDescriptor.Instance));
         VOutRMS = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ChannelMeterVOutStateDescriptor.Instance));
         IOut = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ChannelMeterIOutStateDescriptor.Instance));
         IOutRMS = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ChannelMeterIOutStateDescriptor.Instance));
         POut = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ChannelMeterPOutStateDescriptor.Instance));
         POutMean = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ChannelMeterPOutStateDescriptor.Instance));
         GainReduction = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(ChannelMeterGainReductionStateDescriptor.Instance));
         PotGain = new RemoteComponent<double>(this, model.GetStateDetails<StateDetails<double>>(ChannelAttenuationStateDescriptor.Instance));

         // Edits send SetMaxOutputVoltageCommand for this channel through the parent with a 1000
         // ms timeout. IsNotInitializing keeps commands from being sent while the parent is still
         // initializing.
         MaxOutputVoltageLevel = new RemoteableComponent.WithCommand<double>(
                this,
                 model.GetStateDetails<StateDetails<double>>(ChannelMeterMaxOutputVoltageDescriptor.Instance),
                 (value) =>
                 {
                    ((QuattroCanaliNonDSP)GetParent()).InvokeCommand(new SetMaxOutputVoltageCommand(Index, value), TimeSpan.FromMilliseconds(1000), false);
                 },
                 IsNotInitializing,
                 "max_output_voltage");

         // Attenuation is edited in dB and sent as a linear value.
         // UpdateAttenuationOperationHandler converts device reports back to dB.
         AttenuationLevel = new RemoteableComponent.WithCommand<double>(
                 this,
                 model.GetStateDetails<StateDetails<double>>(ChannelAttenuationStateDescriptor.Instance),
                 (value) =>
                 {
                    ((QuattroCanaliNonDSP)GetParent()).InvokeCommand(new SetChannelAttenuationCommand(Index, value.DbToLinear()), TimeSpan.FromMilliseconds(1000), false);
                 },
                 IsNotInitializing,
                 "attenuation");

         Mute = new RemoteableComponent.WithCommand<bool>(
                this,
                 model.GetStateDetails<BooleanStateDetails>(ChannelMuteStateDescriptor.Instance),
                 (value) =>
                 {
                    ((QuattroCanaliNonDSP)GetParent()).InvokeCommand(new SetMuteCommand(Index, value), TimeSpan.FromMilliseconds(1000), false);
                 },
                 IsNotInitializing,
                 "mute");



         // Headroom is not based on the model. Its range comes from the constants above, and
         // updateFlexaHeadroom sets its value.
         Headroom = new RemoteComponent<double>(this, new NumericalChangeableStateDetails(FLEXA_HEADROOM_MIN, FLEXA_HEADROOM_MIN, FLEXA_HEADROOM_MAX, 0.1, 5, UnitMeasure.Decibel), "Headroom");

         // Order matters here: GainReduction, MaxOutputVoltageLevel and VOut must already exist
         // before headroom is computed. The VOut range is set last.
         updateFlexaHeadroom();

         UpdateMaxOutputVoltageValue();
      }
      /// <summary>
      /// Gate shared by the three command lambdas. The parent must be a QuattroCanaliNonDSP.
      /// </summary>
      bool IsNotInitializing()
      {
         return !((QuattroCanaliNonDSP)GetParent()).IsInitializing;
      }

      void updateFlexaHeadroom()
      {
         double gr;
         // Gain reduction is stored as a magnitude in dB. When it is above 0.01 dB it is used
         // directly as the headroom.
         if (Math.Abs(GainReduction.RemoteState) > 0.01)
         {
            gr = GainReduction.RemoteState;
         }
         else
         {
            // Otherwise headroom is the negated dB ratio of max output voltage to current VOut.
            // VOut equal to the maximum gives 0, and a lower VOut gives a negative value.
            gr = -(MaxOutputVoltageLevel.EditableState / VOut.RemoteState).LinearToDB();
         }
         // Clamped to -48..18 dB so that extreme ratios stay within the Headroom range.
         Headroom.UpdateRemoteState(gr.Clamp(FLEXA_HEADROOM_MIN, FLEXA_HEADROOM_MAX));
      }

      void UpdateMaxOutputVoltageValue()
      {
         if (Parent is not QuattroCanaliNonDSP parent)
         {
            throw new InvalidOperationException("The Channel requires a parent entity");
         }

         if (parent.Model is not BaseNcanaliNoDspModel model)
         {
            throw new InvalidOperationException("The model does not support components");
         }

         // The model derives the limit from impedance, clip level and the parent's 2-ohm mode. A
         // result of zero leaves the existing VOut range unchanged.
         var value = model.GetMaxOutputVoltage(ImpedanceLevel.RemoteState, VoltageClipLevel.RemoteState, parent.Mode2OhmEnableStatus.RemoteState);

         if (value == 0)
         {
            return;
         }

         // Only VOut's details are replaced, using the computed limit in volts. VOutRMS keeps its
         // model-provided details.
         VOut.UpdateStateDetails(
             new NumericalStateDetails(
                 ChannelMeterVOutStateDescriptor.Instance,
                 0,
                 0,
                 value,
                 2,
                 UnitMeasure.Volt));
      }

      /// <summary>Gets the children.</summary>
      /// <returns></returns>
      protected override IEnumerable<IComponentContainer> GetChildren()
      {
         // The only child is Rails, which is null when no rails container covers this channel.
         yield return Rails;
      }
      /// <summary>Gets the components.</summary>
      /// <returns></returns>
      protected override IEnumerable<IComponent> GetComponents()
      {
         // Lists the components exposed by this container. Headroom and ChannelTemperature are not
         // part of it.
         yield return VOutRMS;
         yield return POutMean;
         yield return SignalPresence;
         yield return IsFault;
         yield return IsOverTemperature;
         yield return IsSOAThermalActive;
         yield return IsVRailFault;
         yield return HPFEnableStatus;
         yield return CutOffFrequency;
         yield return ImpedanceLevel;
         yield return VoltageClipLevel;
         yield return ClippingStatus;
         yield return VOut;
         yield return IOut;
         yield return IOutRMS;
         yield return POut;
         yield return GainReduction;
         yield return PotGain;
         yield return AttenuationLevel;
         yield return Mute;
         yield return MaxOutputVoltageLevel;
      }

      /// <summary>Gets the name of the container.</summary>
      /// <returns></returns>
      protected override string GetContainerName()
      {
         // Uses the zero-based index, so the first channel is named "Channel 0".
         return "Channel " + Index;
      }

      /// <summary>Gets the parent.</summary>
      /// <returns></returns>
      protected override IComponentContainer GetParent()
      {
         return Parent;
      }

      public bool UpdateAttenuationOperationHandler(Operation updateOperation)
      {
         var op = (GetAttenuationOperation)updateOperation;
         // Each guarded handler returns false and leaves state untouched when the report covers
         // fewer channels than this Index. It returns true after updating.
         if (Index >= op.Channels)
         {
            return false;
         }

         // The device reports linear attenuation, and it is stored in dB to match the editable
         // value.
         AttenuationLevel.UpdateRemoteState(op.Attenuation[Index].LinearToDB());

         return true;
      }
      public bool UpdateMaxOutputVoltageOperationHandler(Operation updateOperation)
      {
         var op = (GetMaxOutputVoltageOperation)updateOperation;
         if (Index >= op.Channels)
         {
            return false;
         }

         // Stored as reported. Headroom, which depends on it, is only recomputed on the next meter
         // report.
         MaxOutputVoltageLevel.UpdateRemoteState(op.MaxOutputVoltage[Index]);

         return true;
      }


      public bool UpdateMeterOperationHandler(Operation updateOperation)
      {
         var op = (UpdateMetersOperation)updateOperation;
         if (Index >= op.Channels)
         {
            return false;
         }

         VOut.UpdateRemoteState(op.VOut[Index]);
         VOutRMS.UpdateRemoteState(op.VOutRMS[Index]);
         IOut.UpdateRemoteState(op.IOut[Index]);
         IOutRMS.UpdateRemoteState(op.IOutRMS[Index]);
         POut.UpdateRemoteState(op.POut[Index]);
         POutMean.UpdateRemoteState(op.POutMean[Index]);
         // Stored as the absolute dB value, so gain reduction is never negative. Headroom is
         // recomputed after GainReduction and VOut are refreshed, so it uses values from the same
         // report.
         GainReduction.UpdateRemoteState(Math.Abs(op.GainReduction[Index].LinearToDB()));
         updateFlexaHeadroom();
         return true;
      }
      public bool UpdateMuteOperationHandler(Operation operation)
      {
         var op = (UpdateMuteOperation)operation;
         // There is no channel-count check here, so the Mute array must have an entry at Index.
         Mute.UpdateRemoteState(op.Mute[Index]);
         return true;
      }
      public bool UpdateStatusOperationHandler(Operation updateOperation)
      {
         var op = (UpdateChannelStatusOperation)updateOperation;
         if (Index >= op.Channels)
         {
            return false;
         }

         // Impedance and clip level are updated first. A change in either fires the
         // PropertyChanged handler, which rebuilds the VOut range.
         ImpedanceLevel.UpdateRemoteState(op.ImpedanceLevels[Index]);
         VoltageClipLevel.UpdateRemoteState(op.VoltageClipLevels[Index]);

         IsFault.UpdateRemoteState(op.IsFault[Index]);
         IsVRailFault.UpdateRemoteState(op.IsVRailFault[Index]);
         IsOverTemperature.UpdateRemoteState(op.IsOverTemperature[Index]);
         HPFEnableStatus.UpdateRemoteState(op.HPFEnableStatus[Index]);
         CutOffFrequency.UpdateRemoteState(op.CutOffFrequencys[Index]);
         // Pot gain arrives linear and is stored in dB.
         PotGain.UpdateRemoteState(op.PotGain[Index].LinearToDB());
         SignalPresence.UpdateRemoteState(op.SignalPresenceStatus[Index]);
         ClippingStatus.UpdateRemoteState(op.ClippingStatus[Index]);
         IsSOAThermalActive.UpdateRemoteState(op.IsSOAThermalActive[Index]);

         return true;
      }
   }
}
