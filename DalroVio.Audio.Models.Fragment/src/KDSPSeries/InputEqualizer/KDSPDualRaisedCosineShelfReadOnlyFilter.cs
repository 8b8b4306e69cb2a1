/*
 * Mirrors a dual raised-cosine shelf reference filter as a read-only filter and pushes its setting
 * changes to the amplifier. It wraps each of the reference's eight settings (enable, type, and
 * frequency, gain and slope for shelves A and B) in a ReadOnlyComponent owned by this filter. When
 * a wrapped component's EditableState is about to change, the matching handler reaches the channel
 * through the layer's equalizer, cast to KDSPInputEqualizer, and calls InvokeCommand on the
 * amplifier with a 500 ms delay and RESET_DEADLINE. Handlers are attached in InitializeComponents
 * and detached in DisposeComponents. Adding or removing the filter also saves its enclosing group,
 * if one exists, to the board.
 */
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.ComponentModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer
{
    /// <summary>
    /// Read-only counterpart of a DualRaisedCosineShelfFilter. Each exposed component is built from
    /// the reference filter's matching component, and this class adds the device commands.
    /// </summary>
    public sealed class KDSPDualRaisedCosineShelfReadOnlyFilter : Audio.Models.InputEqualizer.InputEqualizerReadOnlyFilter
    {
        /// <summary>
        /// Its EditableState feeds IsEnabled and is sent to the device as SetFilterEnable.
        /// </summary>
        public ReadOnlyComponent<bool> Enable { get; private set; }

        public ReadOnlyComponent<DualRaisedCosineShelfType> Type { get; private set; }

        public ReadOnlyComponent<double> FrequencyA { get; private set; }

        public ReadOnlyComponent<double> GainA { get; private set; }

        public ReadOnlyComponent<double> SlopeA { get; private set; }

        public ReadOnlyComponent<double> FrequencyB { get; private set; }

        public ReadOnlyComponent<double> GainB { get; private set; }

        public ReadOnlyComponent<double> SlopeB { get; private set; }

        /// <summary>
        /// Hides the base property with a typed cast. The constructor only accepts a
        /// DualRaisedCosineShelfFilter, so the cast matches what was passed in.
        /// </summary>
        public new DualRaisedCosineShelfFilter ReferenceFilter
        {
            get { return (DualRaisedCosineShelfFilter)base.ReferenceFilter; }
        }

        /// <summary>
        /// Reads true while Enable is still null, which is the case before InitializeComponents
        /// runs. The setter discards every assignment, so enabling changes only through the Enable
        /// component.
        /// </summary>
        public override bool IsEnabled
        {
            get { return Enable?.EditableState ?? true; }
            set { }
        }

        /// <summary>
        /// Typed view of the base layer; every command handler reaches the channel through this
        /// cast.
        /// </summary>
        public new KDSPInputEqualizerReadOnlyLayer Layer
        {
            get { return (KDSPInputEqualizerReadOnlyLayer)base.Layer; }
        }

        /// <summary>
        /// Passed unchanged as the third argument of every InvokeCommand call in this class.
        /// </summary>
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// One 500 ms delay shared by all eight command sends.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

        /// <param name="id"></param>
        /// <param name="referenceFilter"></param>
        public KDSPDualRaisedCosineShelfReadOnlyFilter(uint id, DualRaisedCosineShelfFilter referenceFilter)
            : base(id, referenceFilter)
        { }

        /// <summary>
        /// The base runs first, and each component is created before any handler is subscribed to
        /// it. Subscribing earlier would dereference a null property.
        /// </summary>
        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            Enable = new ReadOnlyComponent<bool>(this, ReferenceFilter.Enable);
            FrequencyA = new ReadOnlyComponent<double>(this, ReferenceFilter.FrequencyA);
            FrequencyB = new ReadOnlyComponent<double>(this, ReferenceFilter.FrequencyB);
            GainA = new ReadOnlyComponent<double>(this, ReferenceFilter.GainA);
            GainB = new ReadOnlyComponent<double>(this, ReferenceFilter.GainB);
            Type = new ReadOnlyComponent<DualRaisedCosineShelfType>(this, ReferenceFilter.Type);
            SlopeA = new ReadOnlyComponent<double>(this, ReferenceFilter.SlopeA);
            SlopeB = new ReadOnlyComponent<double>(this, ReferenceFilter.SlopeB);

            Enable.PropertyChanging += OnEnablePropertyChanging;
            // IsEnabled reads Enable.EditableState, so listeners of IsEnabled are told after that
            // state changes.
            Enable.ExecuteOnEditableStateChanged(delegate { OnPropertyChanged("IsEnabled"); });
            FrequencyA.PropertyChanging += OnFrequencyAPropertyChanging;
            FrequencyB.PropertyChanging += OnFrequencyBPropertyChanging;
            GainA.PropertyChanging += OnGainAPropertyChanging;
            GainB.PropertyChanging += OnGainBPropertyChanging;
            Type.PropertyChanging += OnTypePropertyChanging;
            SlopeA.PropertyChanging += OnSlopeAPropertyChanging;
            SlopeB.PropertyChanging += OnSlopeBPropertyChanging;
        }

        /// <returns></returns>
        protected override IEnumerable<IComponent> GetComponents()
        {
            // Yields the same eight instances created in InitializeComponents, in a fixed order
            // that differs from the property declarations.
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
        /// The group is saved before the base add logic runs.
        /// </summary>
        protected override void OnAdded()
        {
            SaveGroupOnBoard();

            base.OnAdded();
        }

        /// <summary>
        /// Saving here too keeps the board copy of the group in step once this filter leaves it.
        /// </summary>
        protected override void OnRemoved()
        {
            SaveGroupOnBoard();

            base.OnRemoved();
        }

        private void SaveGroupOnBoard()
        {
            // Walks the parents of the reference filter's equalizer and takes the first container
            // that is an IGroup. When no ancestor qualifies, group is null and nothing is saved.
            var group = ReferenceFilter.Layer.Equalizer.ParentOrDefault<IComponentContainer>(container => container is IGroup) as IGroup;

            // The group is found through the reference filter, but the save goes through this
            // filter's own channel.
            if (group != null)
                ((KDSPInputEqualizer)Layer.Equalizer).Channel.SaveGroupOnBoard(group);
        }

        internal void _OnLinkDown()
        {
        }

        /// <summary>
        /// Handlers are detached before each component is disposed, and the base runs last,
        /// mirroring the order of InitializeComponents.
        /// </summary>
        protected override void DisposeComponents()
        {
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

            base.DisposeComponents();
        }

        #region Enable

        /// <summary>
        /// Only EditableState changes lead to a command; other property names are ignored. nameof
        /// ignores the type argument, so the compared string is "EditableState" for every component
        /// type.
        /// </summary>
        private void OnEnablePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableComponent<bool>.EditableState)))
            {
                // Changing events for EditableState on a bool component are cast to the generic
                // args to read old and new values.
                var args = (PropertyChangingEventArgs<bool>)e;

                OnEnableEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Runs before the change is applied, so newValue is the state about to take effect. The
        /// command carries the channel's DSP identifier and this filter's Id; oldValue is not used.
        /// </summary>
        private void OnEnableEditableStateChanging(bool oldValue, bool newValue)
        {
            var channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;

            channel
                .Module
                .Amplifier
                .InvokeCommand(new SetFilterEnable(channel._GetDSPIdentifier(), Id, newValue), m_InvokeDelay, RESET_DEADLINE);
        }

        #endregion

        #region FrequencyA

        /// <summary>
        /// Same filter as the Enable handler, but the args are read as double.
        /// </summary>
        private void OnFrequencyAPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableComponent<bool>.EditableState)))
            {
                var args = (PropertyChangingEventArgs<double>)e;

                OnFrequencyAEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Narrows the double to float for the command; 1000.0 becomes 1000f, while values beyond
        /// float precision are rounded. Identifier A routes it to the first shelf.
        /// </summary>
        private void OnFrequencyAEditableStateChanging(double oldValue, double newValue)
        {
            var channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;

            channel
                .Module
                .Amplifier
                .InvokeCommand(new SetFilterFrequency(channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
        }
        #endregion

        #region FrequencyB

        /// <summary>
        /// B counterpart of the FrequencyA handler.
        /// </summary>
        private void OnFrequencyBPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableComponent<bool>.EditableState)))
            {
                var args = (PropertyChangingEventArgs<double>)e;

                OnFrequencyBEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Same as FrequencyA but tagged with identifier B.
        /// </summary>
        private void OnFrequencyBEditableStateChanging(double oldValue, double newValue)
        {
            var channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;

            channel
                .Module
                .Amplifier
                .InvokeCommand(new SetFilterFrequency(channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
        }
        #endregion

        #region GainA

        /// <summary>
        /// Filters for EditableState and forwards the double old and new gain.
        /// </summary>
        private void OnGainAPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableComponent<bool>.EditableState)))
            {
                var args = (PropertyChangingEventArgs<double>)e;

                OnGainAEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Sends gain for shelf A as float through SetFilterGain.
        /// </summary>
        private void OnGainAEditableStateChanging(double oldValue, double newValue)
        {
            var channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;

            channel
                .Module
                .Amplifier
                .InvokeCommand(new SetFilterGain(channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
        }
        #endregion

        #region GainB

        /// <summary>
        /// B counterpart of the GainA handler.
        /// </summary>
        private void OnGainBPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableComponent<bool>.EditableState)))
            {
                var args = (PropertyChangingEventArgs<double>)e;

                OnGainBEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Same as GainA but tagged with identifier B.
        /// </summary>
        private void OnGainBEditableStateChanging(double oldValue, double newValue)
        {
            var channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;

            channel
                .Module
                .Amplifier
                .InvokeCommand(new SetFilterGain(channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
        }
        #endregion

        #region Type

        /// <summary>
        /// The Type component carries the enum, so its args are cast with that type argument.
        /// </summary>
        private void OnTypePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableComponent<bool>.EditableState)))
            {
                var args = (PropertyChangingEventArgs<DualRaisedCosineShelfType>)e;

                OnTypeEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// The enum is sent as its underlying numeric value cast to uint. This command names no
        /// shelf, so the type applies to the whole filter.
        /// </summary>
        private void OnTypeEditableStateChanging(DualRaisedCosineShelfType oldValue, DualRaisedCosineShelfType newValue)
        {
            var channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;

            channel
                .Module
                .Amplifier
                .InvokeCommand(new SetFilterType(channel._GetDSPIdentifier(), Id, (uint)newValue), m_InvokeDelay, RESET_DEADLINE);
        }
        #endregion

        #region SlopeA

        /// <summary>
        /// Filters for EditableState and forwards the double old and new slope.
        /// </summary>
        private void OnSlopeAPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableComponent<bool>.EditableState)))
            {
                var args = (PropertyChangingEventArgs<double>)e;

                OnSlopeAEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Sends slope for shelf A as float through SetFilterSlope.
        /// </summary>
        private void OnSlopeAEditableStateChanging(double oldValue, double newValue)
        {
            var channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;

            channel
                .Module
                .Amplifier
                .InvokeCommand(new SetFilterSlope(channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.A, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
        }
        #endregion

        #region SlopeB

        /// <summary>
        /// B counterpart of the SlopeA handler.
        /// </summary>
        private void OnSlopeBPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(RemoteableComponent<bool>.EditableState)))
            {
                var args = (PropertyChangingEventArgs<double>)e;

                OnSlopeBEditableStateChanging(args.OldValue, args.NewValue);
            }
        }

        /// <summary>
        /// Same as SlopeA but tagged with identifier B. The eight handlers differ only in command
        /// type, shelf identifier and value conversion.
        /// </summary>
        private void OnSlopeBEditableStateChanging(double oldValue, double newValue)
        {
            var channel = ((KDSPInputEqualizer)Layer.Equalizer).Channel;

            channel
                .Module
                .Amplifier
                .InvokeCommand(new SetFilterSlope(channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.B, (float)newValue), m_InvokeDelay, RESET_DEADLINE);
        }
        #endregion
    }
}
