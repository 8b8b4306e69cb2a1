/*
 * Sends the full parameter set of a dual raised-cosine shelf filter to the parent DSP4 amplifier
 * whenever one of its eight editable values is about to change. InitializeComponents attaches a
 * PropertyChanging handler to Enable, the A and B frequencies, gains and slopes, and Type. Each
 * handler reacts only to "EditableState", casts the event arguments to the value's type, and
 * passes old and new value to a matching method. That method builds one SetFilter command from the
 * incoming new value plus the current editable states of all other components, and hands it to the
 * amplifier with the shared 500 ms delay, but only while CanInvokeSetCommand allows it. Switching
 * Type to one of the two raised-cosine shapes first resets the limits and values of GainA and
 * SlopeA, then sends the type command.
 */
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Base;
using System;
using System.ComponentModel;
using DalroVio.ComponentModel;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.Components.Descriptors;
using DualRaisedCosineShelfType = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfType;

namespace DalroVio.Audio.Models.DSP4.InputEqualizer
{
	/// <summary>
	/// Every command from this class targets DSPChannelIdentifier.BOTH and names the filter by Id,
	/// so one change always goes out as a single command for that channel identifier.
	/// </summary>
	public class DSP4DualRaisedCosineShelfFilter : DualRaisedCosineShelfFilter
    {
        #region Constructors

        /// <summary>
        /// The id is handed to the base class and comes back as Id, the filter identifier in every
        /// SetFilter command.
        /// </summary>
        public DSP4DualRaisedCosineShelfFilter(uint id)
            : base(id)
        {
            // Empty
        }

        #endregion

        #region Protected methods

        protected override void InitializeComponents()
        {
            // The handlers are attached only after the base initialization has run, and all eight
            // read the components through these properties. No handler is detached in this class.
            base.InitializeComponents();

            #region Enable

            /// Subscribe enable property
            this.Enable.PropertyChanging += OnEnablePropertyChanging;
            #endregion

            #region FrequencyA

            /// Subscribe frequencyA property
            this.FrequencyA.PropertyChanging += OnFrequencyAPropertyChanging;
            #endregion

            #region FrequencyB

            /// Subscribe frequencyB property
            this.FrequencyB.PropertyChanging += OnFrequencyBPropertyChanging;
            #endregion

            #region GainA

            /// Subscribe gainA property
            this.GainA.PropertyChanging += OnGainAPropertyChanging;
            #endregion

            #region GainB

            /// Subscribe gainB property
            this.GainB.PropertyChanging += OnGainBPropertyChanging;
            #endregion

            #region Type

            /// Subscribe type property
            this.Type.PropertyChanging += OnTypePropertyChanging;
            #endregion

            #region SlopeA

            /// Subscribe slopeA property
            this.SlopeA.PropertyChanging += OnSlopeAPropertyChanging;
            #endregion

            #region SlopeB

            /// Subscribe slopeB property
            this.SlopeB.PropertyChanging += OnSlopeBPropertyChanging;
            #endregion
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Returns true only when a DSP4 parent exists, it is not initializing, and
        /// SynchronizeEditableFromRemote has a value that is false. If that flag is null or true,
        /// the method returns false and no handler sends anything. It looks up the parent itself,
        /// so callers' own amp checks do not replace it.
        /// </summary>
        private bool CanInvokeSetCommand()
        {
            var amp = this.GetParentAmplifier();
            if (amp != null && amp.IsInitializing == false && amp.SynchronizeEditableFromRemote.HasValue)
            {
                return !amp.SynchronizeEditableFromRemote.Value;
            }
            return false;
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Has no body, so calling it changes no state and sends no command.
        /// </summary>
        internal void _OnLinkDown()
        {
            // Nothing
        }
        #endregion

        #region Components Event handlers

        #region Enable event callbacks

        private void OnEnablePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // PropertyChanging may fire for other properties of the component, and only
            // EditableState leads to a command. The cast assumes the arguments for this property
            // carry bool values and throws InvalidCastException if they do not.
            if (e.PropertyName.Equals("EditableState"))
            {
                var e2 = (PropertyChangingEventArgs<bool>)e;
                this.OnEnableEditableStateChanging(e2.OldValue, e2.NewValue);
            }
        }
        /// <summary>
        /// oldValue is not used. The new flag fills the enable slot, and all other slots come from
        /// the components' current editable states, so the device receives the whole filter, not
        /// just the flag.
        /// </summary>
        private void OnEnableEditableStateChanging(bool oldValue, bool newValue)
        {
            var amp = this.GetParentAmplifier();
            if (amp != null && this.CanInvokeSetCommand())
            {
                // Slot order in every handler: channel, Id, type as uint, 0, then frequency, gain
                // and slope of the A set, the same three of the B set, the enable flag, and true.
                // Each handler changes only the slot of its own value, so keep this order
                // identical when editing any of them.
                amp.InvokeCommand(
                   new SetFilter(DSPChannelIdentifier.BOTH,
                                 Id,
                                     (uint)Type.EditableState,
                                     0,
                                (float)FrequencyA.EditableState,
                                (float)GainA.EditableState,
                                (float)SlopeA.EditableState,
                                (float)FrequencyB.EditableState,
                                (float)GainB.EditableState,
                                (float)SlopeB.EditableState,
                                newValue, true), m_InvokeDelay);
            }
        }
        /// <summary>
        /// Returns the DSP4 parent, or null when there is none. In that case every handler skips
        /// its command.
        /// </summary>
        private DSP4 GetParentAmplifier()
        {
            return this.ParentOrDefault<DSP4>();
        }
        #endregion

        #region Frequency A event callbacks

        private void OnFrequencyAPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                // Frequency, gain and slope components carry double values. This cast throws if
                // the arguments for EditableState are of another type.
                var e2 = (PropertyChangingEventArgs<double>)e;
                this.OnFrequencyAEditableStateChanging(e2.OldValue, e2.NewValue);
            }
        }
        /// <summary>
        /// newValue is used directly because FrequencyA.EditableState may still hold the old value
        /// while PropertyChanging runs. Example: FrequencyA moves from 1000 to 1200 while GainA is
        /// -3. The command carries 1200 and -3, and all B values stay as they are. Each double is
        /// narrowed to float for the command.
        /// </summary>
        private void OnFrequencyAEditableStateChanging(double oldValue, double newValue)
        {
            var amp = GetParentAmplifier();
            if (amp != null && this.CanInvokeSetCommand())
            {
                amp.InvokeCommand(
                   new SetFilter(DSPChannelIdentifier.BOTH,
                                 Id,
                                (uint)Type.EditableState,
                                0,
                                (float)newValue ,
                                (float)GainA.EditableState,
                                (float)SlopeA.EditableState,
                                (float)FrequencyB.EditableState,
                                (float)GainB.EditableState,
                                (float)SlopeB.EditableState,
                                Enable.EditableState, true), m_InvokeDelay);
            }
        }
        #endregion

        #region Frequency B event callbacks

        private void OnFrequencyBPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var e2 = (PropertyChangingEventArgs<double>)e;
                this.OnFrequencyBEditableStateChanging(e2.OldValue, e2.NewValue);
            }
        }
        /// <summary>
        /// Follows the same pattern as FrequencyA, with newValue in the B frequency slot and the A
        /// set read from the components.
        /// </summary>
        private void OnFrequencyBEditableStateChanging(double oldValue, double newValue)
        {
            var amp = GetParentAmplifier();
            if (amp != null && this.CanInvokeSetCommand())
            {
                amp.InvokeCommand(
                   new SetFilter(DSPChannelIdentifier.BOTH,
                                 Id,
                                (uint)Type.EditableState,
                                0,
                                (float)FrequencyA.EditableState,
                                (float)GainA.EditableState,
                                (float)SlopeA.EditableState,
                                (float)newValue,
                                (float)GainB.EditableState,
                                (float)SlopeB.EditableState,
                                Enable.EditableState, true), m_InvokeDelay);
            }
        }
        #endregion

        #region Gain A event callbacks

        private void OnGainAPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var e2 = (PropertyChangingEventArgs<double>)e;
                this.OnGainAEditableStateChanging(e2.OldValue, e2.NewValue);
            }
        }
        /// <summary>
        /// newValue fills the A gain slot. If GainA is changed by the type handler below, this
        /// method runs too, and its command carries whatever Type.EditableState holds at that
        /// moment.
        /// </summary>
        private void OnGainAEditableStateChanging(double oldValue, double newValue)
        {
            var amp = GetParentAmplifier();
            if (amp != null && this.CanInvokeSetCommand())
            {
                amp.InvokeCommand(
                   new SetFilter(DSPChannelIdentifier.BOTH,
                                 Id,
                                (uint)Type.EditableState,
                                0,
                                (float)FrequencyA.EditableState,
                                (float)newValue,
                                (float)SlopeA.EditableState,
                                (float)FrequencyB.EditableState,
                                (float)GainB.EditableState,
                                (float)SlopeB.EditableState,
                                Enable.EditableState, true), m_InvokeDelay);
            }
        }
        #endregion

        #region Gain B event callbacks

        private void OnGainBPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var e2 = (PropertyChangingEventArgs<double>)e;
                this.OnGainBEditableStateChanging(e2.OldValue, e2.NewValue);
            }
        }
        /// <summary>
        /// newValue fills the B gain slot, and everything else is read from the components.
        /// </summary>
        private void OnGainBEditableStateChanging(double oldValue, double newValue)
        {
            var amp = GetParentAmplifier();
            if (amp != null && this.CanInvokeSetCommand())
            {
                amp.InvokeCommand(
                   new SetFilter(DSPChannelIdentifier.BOTH,
                                 Id,
                                (uint)Type.EditableState,
                                0,
                                (float)FrequencyA.EditableState,
                                (float)GainA.EditableState,
                                (float)SlopeA.EditableState,
                                (float)FrequencyB.EditableState,
                                (float)newValue,
                                (float)SlopeB.EditableState,
                                Enable.EditableState, true), m_InvokeDelay);
            }
        }
        #endregion

        #region Type event callbacks

        private void OnTypePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var e2 = (PropertyChangingEventArgs<DualRaisedCosineShelfType>)e;
				// Only the two raised-cosine shapes reset the A set. Any other type goes straight
				// to the command, with GainA and SlopeA unchanged.
				if (e2.NewValue == DualRaisedCosineShelfType.LowRaisedCosine || e2.NewValue == DualRaisedCosineShelfType.HighRaisedCosine)
				{
					// GainA receives the layer equalizer's boundary gain limits before any value
					// is assigned, so the Maximum or Minimum read below comes from these new
					// limits.
					GainA.UpdateStateDetails(base.Layer.Equalizer.GetStateDetails<NumericalChangeableStateDetails>(DualRaisedCosineShelfBoundaryGainStateDescriptor.Instance));
					if (e2.NewValue == DualRaisedCosineShelfType.LowRaisedCosine)
					{
						// Low shape: SlopeA takes the low-slope choices, GainA is set to the top
						// of its new range, and SlopeA is set to that list's default.
						SlopeA.UpdateStateDetails(base.Layer.Equalizer.GetStateDetails<EnumerableStateDetails<double>>(DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor.Instance));
						// Assigning EditableState here may raise GainA's own PropertyChanging and
						// send a command while Type still holds the old shape. The type command
						// sent at the end carries the new shape.
						GainA.EditableState = ((NumericalChangeableStateDetails)GainA.StateDetails).Maximum;
						SlopeA.EditableState = ((EnumerableStateDetails<double>)SlopeA.StateDetails).Default;
					}
					else
					{
						// High shape: mirrors the low case, but uses the high-slope choices and
						// puts GainA at the bottom of its range.
						SlopeA.UpdateStateDetails(base.Layer.Equalizer.GetStateDetails<EnumerableStateDetails<double>>(DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor.Instance));
						GainA.EditableState = ((NumericalChangeableStateDetails)GainA.StateDetails).Minimum;
						SlopeA.EditableState = ((EnumerableStateDetails<double>)SlopeA.StateDetails).Default;
					}
				}
				this.OnTypeEditableStateChanging(e2.OldValue, e2.NewValue);
			}
		}
		/// <summary>
		/// The type handler above calls this method after adjusting limits, so on a type change the
		/// new type goes out together with the updated GainA and SlopeA values.
		/// </summary>
		private void OnTypeEditableStateChanging(DualRaisedCosineShelfType oldValue, DualRaisedCosineShelfType newValue)
        {
            var amp = GetParentAmplifier();
            if (amp != null && this.CanInvokeSetCommand())
            {
                // The type slot comes from newValue cast to uint. Type.EditableState is not read
                // here, because it may still hold the previous shape.
                amp.InvokeCommand(
                   new SetFilter(DSPChannelIdentifier.BOTH,
                                 Id,
                                (uint)newValue,
                                0,
                                (float)FrequencyA.EditableState,
                                (float)GainA.EditableState,
                                (float)SlopeA.EditableState,
                                (float)FrequencyB.EditableState,
                                (float)GainB.EditableState,
                                (float)SlopeB.EditableState,
                                Enable.EditableState, true), m_InvokeDelay);
            }
        }
        #endregion

        #region Slope A event callbacks

        private void OnSlopeAPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var e2 = (PropertyChangingEventArgs<double>)e;
                this.OnSlopeAEditableStateChanging(e2.OldValue, e2.NewValue);
            }
        }
        /// <summary>
        /// newValue fills the A slope slot. The type handler's own SlopeA reset also passes through
        /// here.
        /// </summary>
        private void OnSlopeAEditableStateChanging(double oldValue, double newValue)
        {
            var amp = GetParentAmplifier();
            if (amp != null && this.CanInvokeSetCommand())
            {
                amp.InvokeCommand(
                   new SetFilter(DSPChannelIdentifier.BOTH,
                                 Id,
                                (uint)Type.EditableState,
                                0,
                                (float)FrequencyA.EditableState,
                                (float)GainA.EditableState,
                                (float)newValue,
                                (float)FrequencyB.EditableState,
                                (float)GainB.EditableState,
                                (float)SlopeB.EditableState,
                                Enable.EditableState, true), m_InvokeDelay);
            }
        }
        #endregion

        #region Slope B event callbacks

        private void OnSlopeBPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals("EditableState"))
            {
                var e2 = (PropertyChangingEventArgs<double>)e;
                this.OnSlopeBEditableStateChanging(e2.OldValue, e2.NewValue);
            }
        }
        /// <summary>
        /// newValue fills the B slope slot, and the rest is read from the components.
        /// </summary>
        private void OnSlopeBEditableStateChanging(double oldValue, double newValue)
        {
            var amp = GetParentAmplifier();
            if (amp != null && this.CanInvokeSetCommand())
            {
                amp.InvokeCommand(
                   new SetFilter(DSPChannelIdentifier.BOTH,
                                 Id,
                                (uint)Type.EditableState,
                                0,
                                (float)FrequencyA.EditableState,
                                (float)GainA.EditableState,
                                (float)SlopeA.EditableState,
                                (float)FrequencyB.EditableState,
                                (float)GainB.EditableState,
                                (float)newValue,
                                Enable.EditableState, true), m_InvokeDelay);
            }
        }
        #endregion

        #endregion
        private const bool RESET_DEADLINE = false;
        /// <summary>
        /// The same delay is passed with every InvokeCommand call in this class, so all filter
        /// commands share one timing.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);
    }
}
