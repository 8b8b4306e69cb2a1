using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    /// <summary>
    /// Read-only mirror of a Common DualRaisedCosineShelfFilter inside a grouped layer. It forwards
    /// reference value changes to this channel's amplifier, and it saves the group on the device
    /// when it is added or removed.
    /// </summary>
    public sealed class KDSPDualRaisedCosineShelfReadOnlyFilter : InputEqualizerReadOnlyFilter
    {
        /// <summary>
        /// Passed as the last argument of every InvokeCommand call here, matching the editable
        /// filter.
        /// </summary>
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// The DSP command invoke delay
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

        #region Enable

        /// <summary>
        /// Retrieves the Enable component
        /// </summary>
        public ReadOnlyComponent<bool> Enable { get; private set; }

        #endregion // Enable

        #region Type

        /// <summary>
        /// Retrieves the Type component
        /// </summary>
        public ReadOnlyComponent<Common.Filters.Enums.DualRaisedCosineShelfType> Type { get; private set; }

        #endregion // Type

        #region FrequencyA

        /// <summary>
        /// Retrieves the FrequencyA component
        /// </summary>
        public ReadOnlyComponent<double> FrequencyA { get; private set; }

        #endregion // FrequencyA

        #region GainA

        /// <summary>
        /// Retrieves the GainA component
        /// </summary>
        public ReadOnlyComponent<double> GainA { get; private set; }

        #endregion // GainA

        #region SlopeA

        /// <summary>
        /// Retrieves the SlopeA component
        /// </summary>
        public ReadOnlyComponent<double> SlopeA { get; private set; }

        #endregion // SlopeA

        #region FrequencyB

        /// <summary>
        /// Retrieves the FrequencyB component
        /// </summary>
        public ReadOnlyComponent<double> FrequencyB { get; private set; }

        #endregion // FrequencyB

        #region GainB

        /// <summary>
        /// Retrieves the GainB component
        /// </summary>
        public ReadOnlyComponent<double> GainB { get; private set; }

        #endregion // GainB

        #region SlopeB

        /// <summary>
        /// Retrieves the SlopeB component
        /// </summary>
        public ReadOnlyComponent<double> SlopeB { get; private set; }

        #endregion // SlopeB

        #region ReferenceFilter

        /// <summary>
        /// Retrieves the reference filter
        /// </summary>
        public Common.Equalizers.Filters.DualRaisedCosineShelfFilter ReferenceFilter
        {
            // The constructor takes only a DualRaisedCosineShelfFilter as the reference filter, so
            // this downcast holds for any instance built through it.
            get { return (Common.Equalizers.Filters.DualRaisedCosineShelfFilter)base.ReferenceFilter; }
        }

        #endregion // ReferenceFilter

        #region Layer

        /// <summary>
        /// Retrieves the owner layer
        /// </summary>
        public new KDSPInputEqualizerReadOnlyLayer Layer
        {
            // The cast throws if the base layer is not a KDSPInputEqualizerReadOnlyLayer.
            get { return (KDSPInputEqualizerReadOnlyLayer)base.Layer; }
        }

        #endregion // Layer

        /// <summary>
        /// Initializes a new instance of the KDSPDualRaisedCosineShelfReadOnlyFilter class
        /// </summary>
        /// <param name="id"> The filter id </param>
        public KDSPDualRaisedCosineShelfReadOnlyFilter(uint id, Common.Equalizers.Filters.DualRaisedCosineShelfFilter referenceFilter) : base(id, referenceFilter)
        {
        }

        /// <summary>
        /// Invoked whenever the entity performs initialization of its components
        /// </summary>
        protected override void InitializeComponents()
        {
            // The base class must run first. ReferenceFilter must already hold its components,
            // since each mirror below wraps one of them.
            base.InitializeComponents();

            // Each ReadOnlyComponent is built over the matching component of the reference filter,
            // with this filter as its owner.
            Enable = new ReadOnlyComponent<bool>(this, ReferenceFilter.Enable);
            FrequencyA = new ReadOnlyComponent<double>(this, ReferenceFilter.FrequencyA);
            FrequencyB = new ReadOnlyComponent<double>(this, ReferenceFilter.FrequencyB);
            GainA = new ReadOnlyComponent<double>(this, ReferenceFilter.GainA);
            GainB = new ReadOnlyComponent<double>(this, ReferenceFilter.GainB);
            Type = new ReadOnlyComponent<Common.Filters.Enums.DualRaisedCosineShelfType>(this, ReferenceFilter.Type);
            SlopeA = new ReadOnlyComponent<double>(this, ReferenceFilter.SlopeA);
            SlopeB = new ReadOnlyComponent<double>(this, ReferenceFilter.SlopeB);

            // Subscribing comes after all components exist. Moving these lines above the
            // constructions would hit null properties.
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
        /// Returns an enumerable collection containing the components owned by this entity
        /// </summary>
        /// <returns> An IEnumerable<IComponent> containing owned components </returns>
        protected override IEnumerable<Entities.Components.IComponent> GetComponents()
        {
            // Yields the same eight components created in InitializeComponents. A component added
            // there must also be yielded here and disposed in DisposeComponents.
            yield return Enable;
            yield return FrequencyA;
            yield return FrequencyB;
            yield return GainA;
            yield return GainB;
            yield return Type;
            yield return SlopeA;
            yield return SlopeB;
        }

        /// <summary>
        /// Invoked whenever the Entity is added to its new parent
        /// </summary>
        protected override void OnAdded()
        {
            // The save runs before base.OnAdded, and it reaches the channel through
            // Layer.Equalizer, which must already resolve at this point.
            SaveGroupOnBoard();

            base.OnAdded();
        }

        /// <summary>
        /// Invoked whenever the Entity is removed from its parent
        /// </summary>
        protected override void OnRemoved()
        {
            // The save runs before base.OnRemoved, while Layer still resolves, so the channel can
            // still be reached.
            SaveGroupOnBoard();

            base.OnRemoved();
        }

        /// <summary>
        /// The group is looked up from the reference filter's equalizer. The save is performed
        /// through this filter's own channel. With no group above the reference equalizer, nothing
        /// is saved.
        /// </summary>
        private void SaveGroupOnBoard()
        {
            Entities.Grouping.IGroup group = ReferenceFilter.Layer.Equalizer.ParentOrDefault<Entities.Grouping.IGroup>();
            if (group != null)
            {
                ((KDSPInputEqualizer)Layer.Equalizer).Channel.SaveGroupOnBoard(group);
            }
        }

        internal void _OnLinkDown() { }

        /// <summary>
        /// Disposes the components
        /// </summary>
        protected override void DisposeComponents()
        {
            // Handlers are detached before the components are disposed. Any change raised during
            // disposal then reaches no handler and queues no command.
            Enable.PropertyChanging -= OnEnablePropertyChanging;
            FrequencyA.PropertyChanging -= OnFrequencyAPropertyChanging;
            FrequencyB.PropertyChanging -= OnFrequencyBPropertyChanging;
            GainA.PropertyChanging -= OnGainAPropertyChanging;
            GainB.PropertyChanging -= OnGainBPropertyChanging;
            Type.PropertyChanging -= OnTypePropertyChanging;
            SlopeA.PropertyChanging -= OnSlopeAPropertyChanging;
            SlopeB.PropertyChanging -= OnSlopeBPropertyChanging;

            Enable.Dispose();
            FrequencyA.Dispose();
            FrequencyB.Dispose();
            GainA.Dispose();
            GainB.Dispose();
            Type.Dispose();
            SlopeA.Dispose();
            SlopeB.Dispose();

            // The base cleanup runs last, after this class has released its own components.
            base.DisposeComponents();
        }

        #region Enable

        /// <summary>
        /// Invoked whenever the Enable property is about to change
        /// </summary>
        private void OnEnablePropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            // Only EditableState changes of the mirrored component are forwarded.
            if (e.PropertyName.Equals(nameof(Component<bool>.EditableState)))
            {
                // This cast throws unless the typed generic args are raised for EditableState. The
                // same holds for each handler below.
                var args = (ComponentModel.PropertyChangingEventArgs<bool>)e;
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
            // Unlike the editable filter, this path has no CanInvokeSetCommand gate and no null
            // check. Every EditableState change is sent, and a missing Module or Amplifier throws.
            KDSPChannel channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;
            // The amplifier is reached through the channel's module rather than through a parent
            // lookup.
            channel.Module.Amplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterEnable(channel._GetDSPIdentifier(), Id, newValue), m_InvokeDelay, RESET_DEADLINE);
        }

        #endregion // Enable

        #region FrequencyA

        /// <summary>
        /// Invoked whenever the FrequencyA property is about to change
        /// </summary>
        private void OnFrequencyAPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(Component<double>.EditableState)))
            {
                var args = (ComponentModel.PropertyChangingEventArgs<double>)e;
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
            KDSPChannel channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;
            // The double is narrowed to float. For example, 0.1 is sent as 0.100000001490116.
            channel.Module.Amplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterFrequency(channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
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
                var args = (ComponentModel.PropertyChangingEventArgs<double>)e;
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
            KDSPChannel channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;
            // The band B frequency goes through the same command, with identifier B.
            channel.Module.Amplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterFrequency(channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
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
                var args = (ComponentModel.PropertyChangingEventArgs<double>)e;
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
            KDSPChannel channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;
            // Gain A is narrowed to float and addressed by band identifier A.
            channel.Module.Amplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterGain(channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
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
                var args = (ComponentModel.PropertyChangingEventArgs<double>)e;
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
            KDSPChannel channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;
            // Gain B is narrowed to float and addressed by band identifier B.
            channel.Module.Amplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterGain(channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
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
                var args = (ComponentModel.PropertyChangingEventArgs<Common.Filters.Enums.DualRaisedCosineShelfType>)e;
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
            KDSPChannel channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;
            // The enum is sent as its underlying value cast to uint, the same encoding the
            // editable filter uses.
            channel.Module.Amplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterType(channel._GetDSPIdentifier(), Id, (uint)newValue), m_InvokeDelay, RESET_DEADLINE);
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
                var args = (ComponentModel.PropertyChangingEventArgs<double>)e;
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
            KDSPChannel channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;
            // Slope A is narrowed to float and addressed by band identifier A.
            channel.Module.Amplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterSlope(channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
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
                var args = (ComponentModel.PropertyChangingEventArgs<double>)e;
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
            KDSPChannel channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;
            // Slope B is narrowed to float and addressed by band identifier B.
            channel.Module.Amplifier.InvokeCommand(new Common.Commands.InputEqualizer.SetFilterSlope(channel._GetDSPIdentifier(), Id, Common.Filters.Enums.DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
        }

        #endregion // SlopeB
    }
}
