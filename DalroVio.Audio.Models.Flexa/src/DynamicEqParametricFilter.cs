/*
 * Extends a parametric band with dynamics controls (behavior, insert point, order, ratio,
 * threshold, attack and release times) and a gain-reduction meter. Each control change is sent to
 * the device as a command addressed by the block path plus the property name, with numeric values
 * normalized by their state details. Coefficients use the RBJ parametric formula with the slope
 * mapped by convertSlope. A second coefficient set uses the negated device-reported gain
 * reduction, and the nested response generator samples it into a separate magnitude reduction
 * curve, cached under the generator's lock. An enabled band has IsVisible forced to true.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Components;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;

using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Equalizers.Filters;

namespace DalroVio.Audio.Models.Flexa
{
    public class DynamicEqParametricFilter : ParametricFilter
    {
        public enum StateDetailsEnum { GainReduction, InsertPoint, Threshold, Behavior, AttackTime, ReleaseTime, Order, Ratio }

        public StandardComponentWithCommand<DynamicEqFilterBehavior> Behavior { get; private set; }
        public StandardComponentWithCommand<DynamicEqFilterInsertPoint> InsertPoint { get; private set; }
        public StandardComponentWithCommand<DynamicEqFilterOrder> Order { get; private set; }

        /// <summary>
        /// The second line of the filter's title on the dynamic EQ cards.
        /// </summary>
        public string SubDescription { get; set; }
        public DoubleComponent Ratio { get; private set; }
        public Threshold Threshold { get; private set; }
        public DoubleComponent AttackTime { get; private set; }
        public DoubleComponent ReleaseTime { get; private set; }
        public FlexaGainReductionMeter GainReduction { get; private set; }

        public EditableComponent<bool> IsVisible { get; private set; }

        public DynamicEQ Equalizer => this.ParentOrDefault<DynamicEQ>();

        public DynamicEqParametricFilter(string blockId, IComponentContainer parent)
            : base(blockId, null, parent)
        {
            LocalizationId = "dyneqfilter";
        }

        #region Methods

        /// <summary>
        /// Reacts only to changes of Enable's EditableState, and only to turn visibility on.
        /// Disabling the band leaves IsVisible unchanged.
        /// </summary>
        private void Enable_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Enable.EditableState))
                return;
            if (!(sender is Enable enable))
                return;
            if (enable.EditableState)
                IsVisible.EditableState = true;
        }

        protected virtual void BehaviorInvokeCommand(DynamicEqFilterBehavior value)
        {
            // Enum settings are sent as SetEnumValue with the block path plus a suffix naming the
            // property, here ".Behavior".
            InvokeCommand(new SetEnumValue(value, GetBlockPath() + ".Behavior"));
        }

        /// <summary>
        /// Maps a slope to the factor passed to the coefficient formula, after truncating it to an
        /// integer. For example, 12 gives 1.12, 18.7 truncates to 18 and gives 1.25, and any value
        /// other than 6, 12 or 18 gives 1.00.
        /// </summary>
        private double convertSlope(double slope)
        {
            switch ((int)slope)
            {
                case 6:
                    return 0.62;
                case 12:
                    return 1.12;
                case 18:
                    return 1.25;
                default:
                    return 1.00;
            }
        }

        protected override IFilterCoefficients ComputeCoefficients()
        {
            // Recomputes from the editable (user-set) values of type, frequency, gain, Q and
            // slope.
            return Parametric.GetCoefficients(FiltersDefinition.RBJ, Type.EditableState, Frequency.EditableState, Gain.EditableState, Q.EditableState, convertSlope(Slope.EditableState));
        }

        protected override BaseFilterFrequencyResponseGenerator CreateFrequencyResponseGenerator()
        {
            // Uses a derived point generator that can handle Dyn Eq filters with reduction
            // This adds a magnitude reduction point generator that is defined in the 
            // Equalizer that can be plotted in the Frequency response plugin
            return new DynEqFilterResponseGenerator(this);
        }

        private IFilterCoefficients getGainReductionCoefficients()
        {
            // Same formula as ComputeCoefficients, but the gain is the negated remote gain
            // reduction. A reported reduction of 6 gives a band with gain -6, so the curve follows
            // the device's reading rather than the user's settings.
            return Parametric.GetCoefficients(FiltersDefinition.RBJ, Type.EditableState, Frequency.EditableState, -GainReduction.RemoteState, Q.EditableState, convertSlope(Slope.EditableState));
        }

        protected override void DisposeComponents()
        {
            base.DisposeComponents();

            // Detaches the Enable handler so a disposed filter stops reacting to Enable changes.
            Enable.PropertyChanged -= Enable_PropertyChanged;
        }

        protected virtual void InsertPointInvokeCommand(DynamicEqFilterInsertPoint value)
        {
            InvokeCommand(new SetEnumValue(value, GetBlockPath() + ".InsertPoint"));
        }

        protected virtual void OrderInvokeCommand(DynamicEqFilterOrder value)
        {
            InvokeCommand(new SetEnumValue(value, GetBlockPath() + ".Order"));
        }

        protected virtual void RatioInvokeCommand(double value)
        {
            // Numeric values are sent normalized by the component's
            // NumericalChangeableStateDetails, not in display units. The cast throws if the
            // details are of another type.
            InvokeCommand(new SetDoubleValue(((NumericalChangeableStateDetails)Ratio.StateDetails).GetNormalizedValue(value), GetBlockPath() + ".Ratio"));
        }

        public virtual void AttackTimeInvokeCommand(double value)
        {
            InvokeCommand(new SetDoubleValue(((NumericalChangeableStateDetails)AttackTime.StateDetails).GetNormalizedValue(value), GetBlockPath() + ".AttackTime"));
        }

        public virtual void ReleaseTimeInvokeCommand(double value)
        {
            InvokeCommand(new SetDoubleValue(((NumericalChangeableStateDetails)ReleaseTime.StateDetails).GetNormalizedValue(value), GetBlockPath() + ".ReleaseTime"));
        }

        public override void Reset()
        {
            // Base values are reset first, then each dynamics control goes to its default.
            // Controls that are null or have no state details are skipped.
            base.Reset();
            if (Threshold != null && Threshold.StateDetails != null)
                Threshold.EditableState = Threshold.StateDetails.Default;
            if (AttackTime != null && AttackTime.StateDetails != null)
                AttackTime.EditableState = AttackTime.StateDetails.Default;
            if (ReleaseTime != null && ReleaseTime.StateDetails != null)
                ReleaseTime.EditableState = ReleaseTime.StateDetails.Default;
            if (Behavior != null && Behavior.StateDetails != null)
                Behavior.EditableState = Behavior.StateDetails.Default;
            if (InsertPoint != null && InsertPoint.StateDetails != null)
                InsertPoint.EditableState = InsertPoint.StateDetails.Default;
            if (Order != null && Order.StateDetails != null)
                Order.EditableState = Order.StateDetails.Default;
            if (Ratio != null && Ratio.StateDetails != null)
                Ratio.EditableState = Ratio.StateDetails.Default;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            // After the base applies the status, an enabled band is made visible. A disabled band
            // keeps whatever visibility it had.
            base.SetStatus(status, operation);

            if (Enable.EditableState)
                IsVisible.EditableState = true;
        }

        public virtual void ThresholdInvokeCommand(double value)
        {
            // Threshold uses a SetThreshold command instead of SetDoubleValue, with the same
            // normalization as the other numeric controls.
            InvokeCommand(new SetThreshold(((NumericalChangeableStateDetails)Threshold.StateDetails).GetNormalizedValue(value), GetBlockPath() + ".Threshold"));
        }

        #endregion

        #region Nested classes

        private void Coefficients_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change, whatever its name, discards the coefficients so they are
            // recomputed from the current state.
            InvalidateCoefficients();
        }

        /// <summary>
        /// Adds a magnitude reduction curve, built from the gain-reduction coefficients, next to
        /// the base response.
        /// </summary>
        public class DynEqFilterResponseGenerator : EditableFilterFrequencyResponseGenerator
        {
            public IAdvancedPointGenerator MagnitudeReduction { get; }

            public DynEqFilterResponseGenerator(IFilter filter)
                : base(filter)
            {
                // Create adapter point generators
                var tmpMagnitudeReductionPointsGenerator = new SimpleFilterPointGenerator(filter);
                // Registers getMagnitudeReduction as the source of this generator's points.
                tmpMagnitudeReductionPointsGenerator._InitializeCallback(getMagnitudeReduction);

                MagnitudeReduction = tmpMagnitudeReductionPointsGenerator;
            }

            /// <summary>
            /// Holds the last computed reduction curve. It is null when none has been computed yet
            /// or after InvalidatePointCache.
            /// </summary>
            private IEnumerable<double> m_magnitudeReductionPointsCache;

            /// <summary>
            /// Flat samples take priority. Without caching, the curve is recomputed on every call.
            /// With caching, it is rebuilt only when the point caches are marked invalid or the
            /// reduction cache is null. The lock keeps readers from seeing a half-rebuilt cache.
            /// </summary>
            private IEnumerable<double> getMagnitudeReduction()
            {
                lock (SyncRoot)
                {
                    if (UseFlatSamples)
                    {
                        return FilterCommons.FlatSamples;
                    }

                    if (!CacheSamples)
                        return computeMagnitudeReduction();

                    if (ArePointsCachesInvalid || m_magnitudeReductionPointsCache == null)
                        BuildCache();

                    return m_magnitudeReductionPointsCache;
                }
            }

            private IEnumerable<double> computeMagnitudeReduction()
            {
                var r = new System.Collections.Generic.List<double>();
                // Casts the point generator's filter back to DynamicEqParametricFilter, so this
                // generator requires that filter type even though the constructor accepts any
                // IFilter.
                var f = ((DynamicEqParametricFilter)((BaseFilterPointGenerator)MagnitudeReduction).Filter)
                    .getGainReductionCoefficients();
                var w = FilterCommons.Frequencies;
                var i = 0;
                double output1 = 0;
                double output2 = 0;
                for (int count = w.Count; i < count; ++i)
                {
                    double input = w[i];
                    // Evaluates the reduction filter at each entry of FilterCommons.Frequencies,
                    // giving one point per frequency in the same order.
                    f.GetOutputSamples(input, out output1, out output2);
                    // Only output1 is required since it is the magnitude point
                    r.Add(output1);
                }

                // Stores the result in the cache even when caching is off; a later cached read
                // replaces it if the caches are invalid.
                return m_magnitudeReductionPointsCache = r;
            }

            protected override void BuildCache()
            {
                // The reduction curve is computed before the base cache is built, so both are
                // refreshed within one BuildCache call.
                computeMagnitudeReduction();

                base.BuildCache();
            }

            protected override void InvalidatePointCache()
            {
                base.InvalidatePointCache();
                // Clearing the reduction cache makes the next cached read rebuild it.
                m_magnitudeReductionPointsCache = null;
            }

            public override void BeginUpdateFrequencyResponsePoints()
            {
                // Forwards the batch begin and end to the reduction generator, so both curves are
                // updated together.
                base.BeginUpdateFrequencyResponsePoints();
                ((SimpleFilterPointGenerator)MagnitudeReduction)._BeginPointsUpdate();
            }

            public override void EndUpdateFrequencyResponsePoints()
            {
                base.EndUpdateFrequencyResponsePoints();
                ((SimpleFilterPointGenerator)MagnitudeReduction)._EndPointsUpdate();
            }
        }

        #endregion
    }
}
