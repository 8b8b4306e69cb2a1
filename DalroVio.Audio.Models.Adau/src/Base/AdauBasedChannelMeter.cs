using System;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.Base.Components.Descriptors;
using DalroVio.Audio.Models.Adau.OttoCanali;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using static DalroVio.Entities.Components.Base.RemoteableComponent;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// Handles the internal properties of an Adau (<a href="https://www.analog.com/en/products/adau1467.html">AD1467</a>)
    /// channel with mute led and meters.
    /// </summary>
    public class AdauBasedChannelMeter : AdauBasedChannel, IRackableChannel, IProvideMeters, IProvideSignalPresence, IProvideOutputMute
    {
        #region Private fields

        /// <summary>
        /// Time of the last incoming voltage signal above the threshold.
        /// </summary>
        DateTime m_LatestSignalAboveThreshold;

        /// <summary>
        /// Supporting aggregated sentry for the mute status of the channel.
        /// </summary>
        AlarmSentry m_MergedMute;

        #endregion

        #region Public fields

        /// <summary>
        /// Gets the voltage meter of this channel. Voltage meter represents the output voltage of the amplifier.
        /// </summary>
        public IRemoteComponent<double> VoltageMeter { get { return OutputVoltage; } }

        /// <summary>
        /// Gets the current meter of this channel. Current meter represents the output current of the amplifier.
        /// </summary>
        public IRemoteComponent<double> CurrentMeter { get { return OutputCurrent; } }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the signal presence of this channel.
        /// </summary>
        public RemoteComponent<bool> SignalPresence { get; protected set; }

        /// <summary>
        /// Gets a value indicating whether this channel is available for mapping.
        /// </summary>
        bool IRackableChannel.IsAvailable { get { return true; } }

        /// <summary>
        /// Gets the output voltage component of this channel.
        /// </summary>
        public RemoteComponent<double> OutputVoltage { get; private set; }

        /// <summary>
        /// Gets the output current component of this channel.
        /// </summary>
        public RemoteComponent<double> OutputCurrent { get; private set; }

        /// <summary>
        /// Gets the mute component of this channel.
        /// </summary>
        public WithCommand<bool> Mute { get; private set; }

        /// <summary>
        /// Gets the output equalizer mute if the amplifier is not a <see cref="OttoCanaliAmp"/>.
        /// Gets the mute handled by the DSP for the <see cref="OttoCanaliAmp"/>.
        /// </summary>
        public IEditableComponent<bool> SupportMute => !(this.GetParent().Parent is OttoCanaliAmp) ? OutputEqualizer.Mute : Mute;

        /// <summary>
        /// Gets the generated gain of this channel. 
        /// The gain component of this channel is a getter for the gain coming from the output equalizer.
        /// The setter couldn't be overridden by design.
        /// </summary>
        public IRemoteableComponent<double> Gain => (IRemoteableComponent<double>)OutputEqualizer.Gain;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AdauBasedChannelMeter"/> class.
        /// This constructor is also used by deserializer or UI Designer to recreate the instance.
        /// </summary>
        internal AdauBasedChannelMeter()
        {

        }

        #endregion

        /// <summary>
        /// Associate the color metrics to the mute state.
        /// </summary>
        /// <param name="values">The list of mutes.</param>
        /// <returns>The severity of the merged mutes.</returns>
        AlarmSeverity MergedMuteSentry(object values) => values is object?[] lmutes && lmutes.OfType<bool>().Any(b => b) ? AlarmSeverity.Alarm : AlarmSeverity.None;

        /// <summary>
        /// Updates the meters and the signal presence of this channel.
        /// </summary>
        /// <param name="outputVoltage">The output voltage in dBu.</param>
        /// <param name="outputCurrent">The output current in dBu.</param>
        internal void _UpdateVuMeterStatus(double outputVoltage, double outputCurrent)
        {
            // The threshold is compared on the raw dBu value, before any conversion factor is
            // applied.
            if (outputVoltage >= 4.5)
            {
                // Only readings at or above the threshold refresh the timestamp, so a single loud
                // sample keeps presence on for the whole window.
                m_LatestSignalAboveThreshold = DateTime.Now;
            }

            // A factor of 1 leaves the reading unchanged when the state details carry no
            // conversion factor.
            double voltageConversionFactor = 1;
            double currentConversionFactor = 1;

            if (OutputVoltage.StateDetails is NumericalStateDetailsWithConversionFactor outVoltageDetails)
            {
                voltageConversionFactor = outVoltageDetails.Factor;
            }

            if (OutputCurrent.StateDetails is NumericalStateDetailsWithConversionFactor outCurrentDetails)
            {
                currentConversionFactor = outCurrentDetails.Factor;
            }

            // Signal is present while less than five seconds have passed since the last reading at
            // or above the threshold; a reading at 12:00:00 keeps presence true until 12:00:05.
            bool signalPresence = DateTime.Now.CompareTo(m_LatestSignalAboveThreshold.AddSeconds(5)) < 0;

            // Presence is published before the meters, from the same call, so it is recomputed
            // only when a new meter reading arrives.
            SignalPresence.UpdateRemoteState(signalPresence);
            // The reported value is the dBu reading scaled by the factor; with a factor of 2, an
            // input of 6 is published as 12.
            OutputVoltage.UpdateRemoteState(outputVoltage * voltageConversionFactor);
            OutputCurrent.UpdateRemoteState(outputCurrent * currentConversionFactor);
        }

        #region Protected methods

        /// <summary>
        /// Initializes the children components of this channel.
        /// </summary>
        protected override void InitializeChildren()
        {
            // The base children must exist first, because the output equalizer and module mutes
            // are read below.
            base.InitializeChildren();

            // Channels beyond the last input equalizer share the last one, so a module with fewer
            // input equalizers than output channels still gets an input mute to watch.
            INotifyPropertyChanged inputEqualizerMute = Index < Module.InputEqualizers.Count ? Module.InputEqualizers[Index].Mute : Module.InputEqualizers.Last().Mute;

            // The four sources are watched in this order with one property name each: the three
            // editable mutes by EditableState, the module mute by RemoteState. Any of them true
            // raises the merged alarm.
            m_MergedMute = new AlarmSentry(new INotifyPropertyChanged[] { Mute, OutputEqualizer.Mute, inputEqualizerMute, Module.Mute }, new string[] { nameof(DalroVio.Entities.Components.Base.EditableComponent<object>.EditableState), nameof(DalroVio.Entities.Components.Base.EditableComponent<object>.EditableState), nameof(DalroVio.Entities.Components.Base.EditableComponent<object>.EditableState), "RemoteState" }, MergedMuteSentry, nameof(m_MergedMute));
        }

        /// <summary>
        /// Initializes the components of this entity.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            IComponentAwareEntityModel model = (IComponentAwareEntityModel)Module.Device.Model;

            OutputVoltage = new (this, model.GetStateDetails<NumericalStateDetails>(OutputVoltageStateDescriptor.Instance));

            OutputCurrent = new (this, model.GetStateDetails<NumericalStateDetails>(OutputCurrentStateDescriptor.Instance));

            Mute = new (this, model.GetStateDetails<BooleanStateDetails>(MuteLedStateDescriptor.Instance), value =>
            {
                // DSP and UI channel identifiers are one-based, while Index is zero-based: Index 0
                // maps to channel 1.
                ChannelIdentifier ch = (ChannelIdentifier)((byte)Index + 1);
                uint module = (uint)Module.Index;

                // The same mute value is sent together to the front-panel LED area and to the DSP,
                // so the two stay in step.
                Module.InvokeUiDspSetCommands(new SetMuteLedUiParameters(module, ch, value, Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.UI, Index)), new SetMuteDspParameters(module, ch, value, Module.DefinitionTableInfo));
            });

            // Synchronization on edit is requested only while the module is not initializing, so
            // restoring saved state does not send mute commands.
            Mute.RequestSynchronizeOnEditableStateChanging(Module.IsNotInitializing);

            SignalPresence = new (this, model.GetStateDetails<BooleanStateDetails>(SignalPresenceStateDescriptor.Instance));

            // Components are registered only after all four are created, so every registered
            // component is already built.
            AddComponent(OutputVoltage);
            AddComponent(OutputCurrent);
            AddComponent(Mute);
            AddComponent(SignalPresence);
        }

        /// <summary>
        /// This method will be called by <c>OnLinkDown</c> method.
        /// You can override this method to extend the basic behavior.
        /// </summary>
        protected override void OnLinkDown()
        {
            // The base handling runs first, then the channel's own remote values are marked
            // unknown so stale meter and mute readings are not shown while the link is down.
            base.OnLinkDown();
            OutputVoltage.InvalidateRemoteState();
            OutputCurrent.InvalidateRemoteState();
            Mute.InvalidateRemoteState();
        }

        #endregion
    }
}
