/*
 * Models an editable IIR filter whose Type, Frequency, Gain, Q and Slope components send their
 * edits as commands addressed by the block path and feed the coefficient computation.
 * InitializeComponents must run before the other members use these components. It builds and
 * registers them, then wires each one so that a change to its editable state marks the
 * coefficients stale and makes all five components re-evaluate their editable state. Coefficients
 * and the cache key are built from the same Garsalin definition and the same five editable states.
 * Synchronisation, processing comparison and reset each read or write those same states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Common.Base;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Equalizers.Topologies;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Common.Equalizers.Filters
{
    public class IIRFilter : EditableFilter
    {
        /// <summary>
        /// Keys passed to GetStateDetails to fetch each component's state details, which include
        /// the default that Reset restores.
        /// </summary>
        public enum StateDetailsEnum
        {
            Frequency,
            Slope,
            Gain,
            Type,
            Q,
            Flags
        }


        public ParametricType Type { get; private set; }
        public Frequency Frequency { get; private set; }
        public Common.Components.Gain Gain { get; private set; }
        public Q Q { get; private set; }
        /// <summary>
        /// Slope alone has a protected setter, so derived classes can assign it; the other four are
        /// set only in InitializeComponents.
        /// </summary>
        public Slope Slope { get; protected set; }


        public IIRFilter(string blockId, IEnumerable<DalroVio.Entities.Components.IComponent> components, IComponentContainer parent)
            : base (blockId, components, parent)
        { }


        #region Base

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            // Each component gets its state details, the matching *InvokeCommand method,
            // IsNotInitializing, and the name that also appears in its command path.
            Type = new ParametricType(this, GetStateDetails<ParametricFilterType>(StateDetailsEnum.Type), TypeInvokeCommand, IsNotInitializing, "Type");
            AddComponent(Type);

            Frequency = new Frequency(this, GetStateDetails<double>(StateDetailsEnum.Frequency), FrequencyInvokeCommand, IsNotInitializing, "Frequency");
            AddComponent(Frequency);

            Gain = new Common.Components.Gain(this, GetStateDetails<double>(StateDetailsEnum.Gain), GainInvokeCommand, IsNotInitializing, "Gain");
            Gain.ResetEncDecToDefault();
            AddComponent(Gain);

            Q = new Q(this, GetStateDetails<double>(StateDetailsEnum.Q), QInvokeCommand, IsNotInitializing, "Q");
            AddComponent(Q);

            Slope = new Slope(this, GetStateDetails<double>(StateDetailsEnum.Slope), SlopeInvokeCommand, IsNotInitializing, "Slope");
            AddComponent(Slope);

            // Any editable-state change invalidates the coefficients. A PropertyChanged
            // notification for EditableState also makes all five components re-evaluate their
            // editable state.
            Frequency.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            Frequency.PropertyChanged += OnPropertyChanged;

            Type.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            Type.PropertyChanged += OnPropertyChanged;
            Gain.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            Gain.PropertyChanged += OnPropertyChanged;
            Q.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            // Q goes through its own forwarding handler, so DisposeComponents must remove
            // OnQPropertyChanged, not OnPropertyChanged, to detach it.
            Q.PropertyChanged += OnQPropertyChanged;
            Slope.ExecuteOnEditableStateChanged((s, e) => InvalidateCoefficients());
            Slope.PropertyChanged += OnPropertyChanged;
        }

        protected override void DisposeComponents()
        {
            // Detaches the PropertyChanged handlers attached in InitializeComponents before the
            // base disposes of the rest.
            Frequency.PropertyChanged -= OnPropertyChanged;
            Type.PropertyChanged -= OnPropertyChanged;
            Gain.PropertyChanged -= OnPropertyChanged;
            Q.PropertyChanged -= OnQPropertyChanged;
            Slope.PropertyChanged -= OnPropertyChanged;

            base.DisposeComponents();
        }

        #endregion

        #region InvokeCommands

        /// <summary>
        /// Commands are addressed as "&lt;block path&gt;.&lt;name&gt;". The filter type enum is
        /// sent as its short value.
        /// </summary>
        public virtual void TypeInvokeCommand(ParametricFilterType value) { InvokeCommand(new SetTypeShort((short)value, string.Format("{0}.Type", GetBlockPath()))); }

        public virtual void FrequencyInvokeCommand(double value) { InvokeCommand(new SetFrequency(value, string.Format("{0}.Frequency", GetBlockPath()))); }

        public virtual void GainInvokeCommand(double value) { InvokeCommand(new Common.Commands.SetGain(value, string.Format("{0}.Gain", GetBlockPath()))); }

        public virtual void SlopeInvokeCommand(double value) { InvokeCommand(new SetSlope(value, string.Format("{0}.Slope", GetBlockPath()))); }

        public virtual void QInvokeCommand(double value) { InvokeCommand(new SetQ(value, string.Format("{0}.Q", GetBlockPath()))); }

        #endregion

        #region Enable

        public override void EnableInvokeCommand(bool value)
        {
            // When enabling, each component first resends its current editable state, so all five
            // parameter commands go out before the enable command. When disabling, only the enable
            // command is sent.
            if (value)
            {
                Frequency.InvokeCommand(Frequency.EditableState);
                Type.InvokeCommand(Type.EditableState);
                Gain.InvokeCommand(Gain.EditableState);
                Q.InvokeCommand(Q.EditableState);
                Slope.InvokeCommand(Slope.EditableState);
            }

            InvokeCommand(new Common.Commands.SetEnable(value, string.Format("{0}.Enable", GetBlockPath())));
        }

        #endregion

        #region Reset, Coefficients, Compute, GetCacheKey

        protected override double[] ComputeCoefficients()
        {
            return Parametric.GetCoefficients(FiltersDefinition.Garsalin, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
        }

        public override void ComputeSamples(double[] coefficients, double input, out double magnitude, out double phase)
        {
            Parametric.ComputeOutputSamples(coefficients, input, out magnitude, out phase);
        }

        /// <summary>
        /// Built from the same six inputs that ComputeCoefficients passes, so the key changes
        /// whenever any coefficient input changes.
        /// </summary>
        public override CacheKey GetCacheKey()
        {
            return new CacheKey(FiltersDefinition.Garsalin, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, Slope.EditableState);
        }

        #endregion

        #region Events

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EditableState notifications trigger re-evaluation; other property names are
            // ignored.
            if (e.PropertyName.Equals("EditableState"))
                ReEvaluateEditableStates();
        }

        private void OnQPropertyChanged(object sender, PropertyChangedEventArgs e) { OnPropertyChanged(sender, e); }

        #endregion

        #region Overrides

        protected override void InnerSynch(IFilter basedOn)
        {
            // The cast relies on CanSynchFrom accepting only IEqualizerFilter. Frequency, Slope
            // and Enable come from any equalizer filter. Gain, Q and Type are copied only when the
            // source is also parametric; otherwise they keep their current values. Each assignment
            // can raise the change handlers wired in InitializeComponents.
            var equalizerFilter = (IEqualizerFilter)basedOn;
            Frequency.EditableState = equalizerFilter.Frequency.EditableState;
            Slope.EditableState = equalizerFilter.Slope.EditableState;
            Enable.EditableState = equalizerFilter.Enable.EditableState;

            var parametricFilter = basedOn as IParametricFilter;
            if (parametricFilter != null)
            {
                Gain.EditableState = parametricFilter.Gain.EditableState;
                Q.EditableState = parametricFilter.Q.EditableState;
                Type.EditableState = parametricFilter.Type.EditableState;
            }
        }

        protected override bool InnerIsProcessingEqual(IFilter otherFilter)
        {
            // The cast relies on CanCheckProcessingFrom accepting only IParametricFilter. Enable
            // is compared along with the five parameters, using == on each state.
            var otherParametricFilter = (IParametricFilter)otherFilter;
            return Frequency.EditableState == otherParametricFilter.Frequency.EditableState
                && Slope.EditableState == otherParametricFilter.Slope.EditableState
                && Enable.EditableState == otherParametricFilter.Enable.EditableState
                && Gain.EditableState == otherParametricFilter.Gain.EditableState
                && Q.EditableState == otherParametricFilter.Q.EditableState
                && Type.EditableState == otherParametricFilter.Type.EditableState;
        }


        /// <summary>
        /// Runs on any component's EditableState change and re-evaluates all five components, in
        /// this order with Q last.
        /// </summary>
        protected void ReEvaluateEditableStates()
        {
            Type.ReEvaluateEditableState();
            Frequency.ReEvaluateEditableState();
            Gain.ReEvaluateEditableState();
            Slope.ReEvaluateEditableState();
            Q.ReEvaluateEditableState();
        }

        public override void Reset()
        {
            base.Reset();

            // Each default is applied only if the component exists and has state details;
            // otherwise that component is left unchanged. Every assignment can fire the
            // invalidation and re-evaluation handlers.
            if (Frequency != null && Frequency.StateDetails != null)
                Frequency.EditableState = Frequency.StateDetails.Default;

            if (Q != null && Q.StateDetails != null)
                Q.EditableState = Q.StateDetails.Default;

            if (Slope != null && Slope.StateDetails != null)
                Slope.EditableState = Slope.StateDetails.Default;

            if (Gain != null && Gain.StateDetails != null)
                Gain.EditableState = Gain.StateDetails.Default;

            if (Type != null && Type.StateDetails != null)
                Type.EditableState = Type.StateDetails.Default;
        }

        protected override bool CanCheckProcessingFrom(IFilter filter) { return filter is IParametricFilter; }

        protected override bool CanSynchFrom(IFilter filter) { return filter is IEqualizerFilter; }

        #endregion
    }
}
