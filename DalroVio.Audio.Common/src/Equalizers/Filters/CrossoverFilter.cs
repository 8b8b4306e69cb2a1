/*
 * Models a high-pass or low-pass crossover filter whose response is set by three editable
 * components: alignment, frequency and slope. The constructor fixes the kind, and
 * InitializeComponents builds the components, giving each a callback that sends a set command to
 * the block path. Any editable-state change invalidates the cached coefficients and re-evaluates
 * all three components. An alignment change also swaps the state details used by slope and
 * frequency. Coefficients, samples and the cache key all come from the same four values:
 * alignment, kind, frequency and slope, the last two through Crossover.
 */
#region References
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers.Commands;
using DalroVio.Audio.Common.Equalizers.Filters.Components;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Utils;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Utils;
using Frequency = DalroVio.Audio.Common.Equalizers.Filters.Components.Frequency;
#endregion

namespace DalroVio.Audio.Common.Equalizers.Filters {
    public class CrossoverFilter : EditableFilter, ICrossoverFilter {
        #region Public enums
        public enum StateDetailsEnum {
            Frequency,
            Frequency400,
            Slope,
            Kind,
            Alignment,
            LinkwitzRileySlope,
            KindLowPass,
            KindHighPass,
        }
        #endregion

        #region Private members
        /// <summary>
        /// Overwritten by the constructor; the initializer only matches the constructor's default
        /// argument.
        /// </summary>
        private readonly StateDetailsEnum m_kind = StateDetailsEnum.KindHighPass;
        #endregion

        #region Public properties
        public CrossoverFilterKind Kind { get; private set; }

        IRemoteableComponent<CrossoverFilterAlignment> ICrossoverFilter.Alignment {
            get { return Alignment; }
        }

        /// <summary>
        /// Id reads Index, and writes through the interface are discarded.
        /// </summary>
        int IEqualizerFilter.Id {
            get { return Index; }
            set { }
        }

        IRemoteableComponent<bool> IEqualizerFilter.Enable {
            get { return Enable; }
        }

        IRemoteableComponent<double> IEqualizerFilter.Frequency {
            get { return Frequency; }
        }

        IRemoteableComponent<double> IEqualizerFilter.Slope {
            get { return Slope; }
        }

        /// <summary>
        /// Always reports available, and the setter ignores assignments.
        /// </summary>
        bool IEqualizerFilter.IsAvailable {
            get { return true; }
            set { }
        }

        #endregion

        #region Components
        public Alignment Alignment { get; protected set; }

        public Frequency Frequency { get; protected set; }

        public Slope Slope { get; protected set; }

        #endregion

        #region Constructor
        public CrossoverFilter(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, StateDetailsEnum kind = StateDetailsEnum.KindHighPass)
            : base(blockId, components, parent) {
            m_kind = kind;
            // Only KindHighPass gives HighPass; every other enum value, Frequency or Slope
            // included, gives LowPass.
            Kind = m_kind == StateDetailsEnum.KindHighPass
                    ? CrossoverFilterKind.HighPass
                    : CrossoverFilterKind.LowPass;            
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Attached to all three components, so an editable-state change on any one of them
        /// re-evaluates the editable state of all three.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName.Equals("EditableState")) {
                ReEvaluateEditableStates();
            }
        }

        /// <summary>
        /// On an alignment change, Linkwitz-Riley selects the LinkwitzRileySlope details and any
        /// other alignment selects Slope. FIR selects Frequency400 and any other alignment selects
        /// Frequency. InitializeComponents attaches this handler before OnPropertyChanged.
        /// </summary>
        internal virtual void Alignment_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "EditableState") {
                if (Alignment.EditableState == CrossoverFilterAlignment.LinkwitzRiley) {
                    Slope.UpdateStateDetails(GetStateDetails<double>(StateDetailsEnum.LinkwitzRileySlope));
                } else {
                    Slope.UpdateStateDetails(GetStateDetails<double>(StateDetailsEnum.Slope));
                }
                if (Alignment.EditableState == CrossoverFilterAlignment.FIR) {
                    Frequency.UpdateStateDetails(GetStateDetails<double>(StateDetailsEnum.Frequency400));
                } else {
                    Frequency.UpdateStateDetails(GetStateDetails<double>(StateDetailsEnum.Frequency));
                }
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Coefficients depend on the same four values as GetCacheKey, so the cache key and the
        /// computed result stay consistent.
        /// </summary>
        protected override double[] ComputeCoefficients() {
            return Crossover.GetCoefficients(Alignment.EditableState, Kind, Frequency.EditableState, Slope.EditableState);
        }

        /// <summary>
        /// Detaches the PropertyChanged handlers attached in InitializeComponents, guarding each
        /// component against null, and then lets the base dispose the rest.
        /// </summary>
        protected override void DisposeComponents() {
            if (Alignment != null) {
                Alignment.PropertyChanged -= OnPropertyChanged;
                Alignment.PropertyChanged -= Alignment_PropertyChanged;
            }

            if (Frequency != null) {
                Frequency.PropertyChanged -= OnPropertyChanged;
            }

            if (Slope != null) {
                Slope.PropertyChanged -= OnPropertyChanged;
            }
            base.DisposeComponents();
        }

        /// <summary>
        /// The base runs first, then each component is created with its initial state details and
        /// added. Handlers are attached afterwards; Alignment_PropertyChanged is attached right
        /// after Alignment is built.
        /// </summary>
        protected override void InitializeComponents() {
            base.InitializeComponents();
            Alignment = new Alignment(this, GetStateDetails<CrossoverFilterAlignment>(StateDetailsEnum.Alignment), AlignmentInvokeCommand, IsNotInitializing, "Alignment");
            Alignment.PropertyChanged += Alignment_PropertyChanged;
            AddComponent(Alignment);
            Frequency = new Frequency(this, GetStateDetails<double>(StateDetailsEnum.Frequency), FrequencyInvokeCommand, IsNotInitializing, "Frequency");
            AddComponent(Frequency);
            Slope = new Slope(this, GetStateDetails<double>(StateDetailsEnum.Slope), SlopeInvokeCommand, IsNotInitializing, "Slope");
            AddComponent(Slope);

            Frequency.ExecuteOnEditableStateChanged((s, e) => { InvalidateCoefficients();});
            Frequency.PropertyChanged += OnPropertyChanged;
            Alignment.ExecuteOnEditableStateChanged((s, e) => { InvalidateCoefficients(); });
            Alignment.PropertyChanged += OnPropertyChanged;
            Slope.ExecuteOnEditableStateChanged((s, e) => { InvalidateCoefficients(); });
            Slope.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Called after any component's editable state changes, since one component's state details
        /// can depend on another's.
        /// </summary>
        protected void ReEvaluateEditableStates() {
            Frequency.ReEvaluateEditableState();
            Alignment.ReEvaluateEditableState();
            Slope.ReEvaluateEditableState();
        }
        
        #endregion

        #region Public methods
        /// <summary>
        /// For a block path "Eq1.Hp", the command targets "Eq1.Hp.Alignment".
        /// </summary>
        public virtual void AlignmentInvokeCommand(CrossoverFilterAlignment value) {
            InvokeCommand(new SetAlignment(value, GetBlockPath() + ".Alignment"));
        }

        public override void ComputeSamples(double[] coefficients, double input, out double magnitude, out double phase) {
            Crossover.ComputeOutputSamples(Alignment.EditableState, Kind, coefficients, input, out magnitude, out phase);
        }

        public override CacheKey GetCacheKey() {
            return new CacheKey(Alignment.EditableState, Kind, Frequency.EditableState, Slope.EditableState);
        }

        /// <summary>
        /// When enabling, the current alignment, frequency and slope are re-sent before the enable
        /// command, so the target receives the parameters ahead of the switch-on. Disabling sends
        /// only the enable command.
        /// </summary>
        public override void EnableInvokeCommand(bool value) {
            if (value) {
                Alignment.InvokeCommand.Invoke(Alignment.EditableState);
                Frequency.InvokeCommand.Invoke(Frequency.EditableState);
                Slope.InvokeCommand.Invoke(Slope.EditableState);
            }
            InvokeCommand(new SetEnable(value, GetBlockPath() + ".Enable"));
        }

        public virtual void FrequencyInvokeCommand(double value) {
            InvokeCommand(new SetFrequency(value, GetBlockPath() + ".Frequency"));
        }

        public virtual void SlopeInvokeCommand(double value) {
            // The slope is sent as an integer, truncating toward zero: 12.7 becomes 12.
            InvokeCommand(new SetSlopeInt((int)value, GetBlockPath() + ".Slope"));
        }

        /// <summary>
        /// The registry is searched with the lowercased component name, so a component named
        /// "Alignment" is looked up as "alignment". A found value is written before base.SetStatus
        /// runs.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Local) {
            var lnName = Alignment.Name.ToLower();
            if (status.Registry.ContainsKey(lnName)) {
                ((IEditableComponent) Alignment).EditableState = status.Registry[lnName];
            }
            base.SetStatus(status, operation);
        }

        public override void Reset() {
            base.Reset();
            if (Alignment != null && Alignment.StateDetails != null) {
                // Alignment is reset before Frequency, so its change handler first swaps in the
                // state details that match the default alignment.
                Alignment.EditableState = Alignment.StateDetails.Default;
            }
            if (Frequency != null && Frequency.StateDetails != null) {
                Frequency.EditableState = Frequency.StateDetails.Default;
            }
            if (Slope != null && Slope.StateDetails != null) {
                Slope.EditableState = Slope.StateDetails.Default;
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// The caller must pass an IEqualizerFilter, since the cast throws otherwise; CanSynchFrom
        /// checks this. Frequency, slope and enable are copied from any equalizer filter, but
        /// alignment only from a crossover. Alignment is assigned last, so its handler swaps the
        /// slope and frequency details after those two values are set.
        /// </summary>
        protected override void InnerSynch(IFilter basedOn) {
            var basedOnEq = (IEqualizerFilter) basedOn;
            Frequency.EditableState = basedOnEq.Frequency.EditableState;
            Slope.EditableState = basedOnEq.Slope.EditableState;
            Enable.EditableState = basedOnEq.Enable.EditableState;
            var basedOnCf = basedOn as ICrossoverFilter;
            if (basedOnCf != null) {
                Alignment.EditableState = basedOnCf.Alignment.EditableState;
            }
        }

        /// <summary>
        /// Processing comparison is limited to crossover filters, which InnerIsProcessingEqual
        /// relies on for its cast.
        /// </summary>
        protected override bool CanCheckProcessingFrom(IFilter filter) {
            return filter is ICrossoverFilter;
        }

        /// <summary>
        /// A crossover of the opposite kind is refused. Any other equalizer filter is accepted, and
        /// only its shared parameters are copied.
        /// </summary>
        protected override bool CanSynchFrom(IFilter filter) {
            var cf = filter as ICrossoverFilter;
            if (cf != null) {
                return cf.Kind == Kind;
            }
            return filter is IEqualizerFilter;
        }

        /// <summary>
        /// Filters count as equal only when kind, frequency, slope, enable and alignment all match.
        /// A low-pass and a high-pass filter with identical settings are therefore not equal.
        /// </summary>
        protected override bool InnerIsProcessingEqual(IFilter otherFilter) {
            var otherF = (ICrossoverFilter)otherFilter;
            return Kind == otherF.Kind &&
                   Frequency.EditableState == otherF.Frequency.EditableState &&
                   Slope.EditableState == otherF.Slope.EditableState &&
                   Enable.EditableState == otherF.Enable.EditableState &&
                   Alignment.EditableState == otherF.Alignment.EditableState;
        }
        #endregion
    }
}
