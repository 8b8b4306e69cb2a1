using System;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    /// <summary>
    /// Editable dual-band shelving filter that sends each user edit of its components to the parent
    /// KDSPAmplifier as a delayed DSP command. Edits are sent only when CanInvokeSetCommand allows
    /// it.
    /// </summary>
    public class KDSPDualRaisedCosineShelfFilter : DualRaisedCosineShelfFilter
    {
        /// <summary>
        /// Passed as the last argument of every InvokeCommand call in this class, so all filter
        /// commands share the same deadline behaviour.
        /// </summary>
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// The DSP command invoke delay
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Initializes a new instance of the KDSPDualRaisedCosineShelfFilter class
        /// </summary>
        /// <param name="id"> The filter id </param>
        public KDSPDualRaisedCosineShelfFilter(uint id) : base(id)
        {
        }

        /// <summary>
        /// Invoked whenever the entity performs any custom initialization of its components
        /// </summary>
        /// <remarks> This is the ideal place to perform event handler subscription </remarks>
        protected override void InitializeComponents()
        {
            // The base class creates the components, so it must run before any handler is attached
            // to them.
            base.InitializeComponents();

            // The handlers listen to PropertyChanging, not PropertyChanged. They therefore see the
            // incoming value before the component stores it, and they send that value as it
            // arrives in the event args.
            Enable.PropertyChanging += OnEnablePropertyChanging;
            FrequencyA.PropertyChanging += OnFrequencyAPropertyChanging;
            FrequencyB.PropertyChanging += OnFrequencyBPropertyChanging;
            GainA.PropertyChanging += OnGainAPropertyChanging;
            GainB.PropertyChanging += OnGainBPropertyChanging;
            Type.PropertyChanging += OnTypePropertyChanging;
            SlopeA.PropertyChanging += OnSlopeAPropertyChanging;
            SlopeB.PropertyChanging += OnSlopeBPropertyChanging;
        }

        /// <summary>
        /// Gets whether to sync remote value or not
        /// </summary>
        private bool CanInvokeSetCommand()
        {
            // With no KDSPAmplifier among the parents, nothing can be sent, so this returns false.
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            // While the amplifier is initializing, values are being loaded rather than edited, so
            // they are not sent back as set commands.
            if ((kdspAmplifier != null) && !kdspAmplifier.IsInitializing)
            {
                // A null SynchronizeEditableFromRemote counts as "do not send". Commands go out
                // only when the value is explicitly false.
                if (kdspAmplifier.SynchronizeEditableFromRemote.HasValue)
                {
                    // True means editable values are being taken from the remote device, and
                    // echoing them back would send the device its own values.
                    return !kdspAmplifier.SynchronizeEditableFromRemote.Value;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        internal void _OnLinkDown() { }

        #region Enable

        /// <summary>
        /// Invoked whenever the Enable property is about to change
        /// </summary>
        private void OnEnablePropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Only EditableState changes are forwarded. Changes to any other property of the
            // component are ignored here.
            if (e.PropertyName.Equals(nameof(Component<bool>.EditableState)))
            {
                // This cast throws unless the component raises the typed generic args for
                // EditableState. The same holds for every handler below.
                ComponentModel.PropertyChangingEventArgs<bool> args = (ComponentModel.PropertyChangingEventArgs<bool>)e;
                OnEnableEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Invoked whenever the value of the Enable property is about to change
        /// </summary>
        /// <param name="oldValue"> The Enable value before the change </param>
        /// <param name="newValue"> The new Enable value after the change </param>
        private void OnEnableEditableStateChanging(bool oldValue, bool newValue)
        {
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            // The amplifier is fetched again here because CanInvokeSetCommand returns only a flag.
            // The null test also guards the local before it is used.
            if ((kdspAmplifier != null) && CanInvokeSetCommand())
            {
                // Layer.Equalizer must be a KDSPInputEqualizer, or this cast throws. Its channel
                // supplies the DSP identifier that the command targets.
                kdspAmplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterEnable(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, newValue), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion // Enable

        #region FrequencyA

        /// <summary>
        /// Invoked whenever the FrequencyA property is about to change
        /// </summary>
        private void OnFrequencyAPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Frequency, gain and slope components carry double values. Only their EditableState
            // changes are forwarded.
            if (e.PropertyName.Equals(nameof(Component<double>.EditableState)))
            {
                ComponentModel.PropertyChangingEventArgs<double> args = (ComponentModel.PropertyChangingEventArgs<double>)e;
                OnFrequencyAEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Invoked whenever the value of the FrequencyA property is about to change
        /// </summary>
        /// <param name="oldValue"> The FrequencyA value before the change </param>
        /// <param name="newValue"> The new FrequencyA value after the change </param>
        private void OnFrequencyAEditableStateChanging(double oldValue, double newValue)
        {
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            if ((kdspAmplifier != null) && CanInvokeSetCommand())
            {
                // The double is narrowed to float for the command. For example, 1000.1 is sent as
                // the nearest float, 1000.0999755859375. Doubles beyond the float range become
                // infinity.
                kdspAmplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterFrequency(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion // FrequencyA

        #region FrequencyB

        /// <summary>
        /// Invoked whenever the FrequencyB property is about to change
        /// </summary>
        private void OnFrequencyBPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Component<double>.EditableState)))
            {
                ComponentModel.PropertyChangingEventArgs<double> args = (ComponentModel.PropertyChangingEventArgs<double>)e;
                OnFrequencyBEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Invoked whenever the value of the FrequencyB property is about to change
        /// </summary>
        /// <param name="oldValue"> The FrequencyB value before the change </param>
        /// <param name="newValue"> The new FrequencyB value after the change </param>
        private void OnFrequencyBEditableStateChanging(double oldValue, double newValue)
        {
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            if ((kdspAmplifier != null) && CanInvokeSetCommand())
            {
                // Band B uses the same command as band A. Only the DualRaisedCosineShelfIdentifier
                // differs.
                kdspAmplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterFrequency(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion // FrequencyB

        #region GainA

        /// <summary>
        /// Invoked whenever the GainA property is about to change
        /// </summary>
        private void OnGainAPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Component<double>.EditableState)))
            {
                ComponentModel.PropertyChangingEventArgs<double> args = (ComponentModel.PropertyChangingEventArgs<double>)e;
                OnGainAEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Invoked whenever the value of the GainA property is about to change
        /// </summary>
        /// <param name="oldValue"> The GainA value before the change </param>
        /// <param name="newValue"> The new GainA value after the change </param>
        private void OnGainAEditableStateChanging(double oldValue, double newValue)
        {
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            if ((kdspAmplifier != null) && CanInvokeSetCommand())
            {
                // Gain is narrowed to float, as with frequency. For example, -3.3 is sent as
                // -3.2999999523162842.
                kdspAmplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterGain(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion // GainA

        #region GainB

        /// <summary>
        /// Invoked whenever the GainB property is about to change
        /// </summary>
        private void OnGainBPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Component<double>.EditableState)))
            {
                ComponentModel.PropertyChangingEventArgs<double> args = (ComponentModel.PropertyChangingEventArgs<double>)e;
                OnGainBEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Invoked whenever the value of the GainB property is about to change
        /// </summary>
        /// <param name="oldValue"> The GainB value before the change </param>
        /// <param name="newValue"> The new GainB value after the change </param>
        private void OnGainBEditableStateChanging(double oldValue, double newValue)
        {
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            if ((kdspAmplifier != null) && CanInvokeSetCommand())
            {
                kdspAmplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterGain(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion // GainB

        #region Type

        /// <summary>
        /// Invoked whenever the Type property is about to change
        /// </summary>
        private void OnTypePropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Component<Common.Filters.Enums.DualRaisedCosineShelfType>.EditableState)))
            {
                ComponentModel.PropertyChangingEventArgs<Common.Filters.Enums.DualRaisedCosineShelfType> args = (ComponentModel.PropertyChangingEventArgs<Common.Filters.Enums.DualRaisedCosineShelfType>)e;
                OnTypeEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Invoked whenever the value of the type property is about to change
        /// </summary>
        /// <param name="oldValue"> The Type value before the change </param>
        /// <param name="newValue"> The new Type value after the change </param>
        private void OnTypeEditableStateChanging(Common.Filters.Enums.DualRaisedCosineShelfType oldValue, Common.Filters.Enums.DualRaisedCosineShelfType newValue)
        {
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            if ((kdspAmplifier != null) && CanInvokeSetCommand())
            {
                // The type is sent as the enum's underlying value cast to uint. Renumbering
                // DualRaisedCosineShelfType members changes what the device receives.
                kdspAmplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterType(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, (uint)newValue), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion // Type

        #region SlopeA

        /// <summary>
        /// Invoked whenever the SlopeA property is about to change
        /// </summary>
        private void OnSlopeAPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Component<double>.EditableState)))
            {
                ComponentModel.PropertyChangingEventArgs<double> args = (ComponentModel.PropertyChangingEventArgs<double>)e;
                OnSlopeAEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Invoked whenever the value of the SlopeA property is about to change
        /// </summary>
        /// <param name="oldValue"> The SlopeA value before the change </param>
        /// <param name="newValue"> The new SlopeA value after the change </param>
        private void OnSlopeAEditableStateChanging(double oldValue, double newValue)
        {
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            if ((kdspAmplifier != null) && CanInvokeSetCommand())
            {
                // Slope is also narrowed to float and addressed by band identifier A.
                kdspAmplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterSlope(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion // SlopeA

        #region SlopeB

        /// <summary>
        /// Invoked whenever the SlopeB property is about to change
        /// </summary>
        private void OnSlopeBPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Component<double>.EditableState)))
            {
                ComponentModel.PropertyChangingEventArgs<double> args = (ComponentModel.PropertyChangingEventArgs<double>)e;
                OnSlopeBEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Invoked whenever the value of the SlopeB property is about to change
        /// </summary>
        /// <param name="oldValue"> The SlopeB value before the change </param>
        /// <param name="newValue"> The new SlopeB value after the change </param>
        private void OnSlopeBEditableStateChanging(double oldValue, double newValue)
        {
            KDSPAmplifier kdspAmplifier = this.ParentOrDefault<KDSPAmplifier>();
            if ((kdspAmplifier != null) && CanInvokeSetCommand())
            {
                // Band B slope. It differs from the band A slope command only in its identifier.
                kdspAmplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterSlope(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
            }
        }

        #endregion // SlopeB
    }
}
