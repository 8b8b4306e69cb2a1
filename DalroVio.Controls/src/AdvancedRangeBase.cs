/*
 * Keeps a second "converted" range alongside the RangeBase range: Minimum, Maximum and Value are
 * passed forward through an optional IMathematicalFormula (Apply), and a ConvertedValue set from
 * outside is mapped back through Reverse into Value. With no formula both mappings return their
 * input unchanged, so the converted range mirrors the native one. SmallChange and LargeChange are
 * not mapped through the formula; NumberHelper.RescaleStep turns them into converted steps from
 * both sets of bounds. Two instance flags stop Value and ConvertedValue from updating each other
 * in a loop. CalculateAll rebuilds every converted property, on initialization and whenever the
 * formula is replaced.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DalroVio.Mathematics;

namespace DalroVio.Controls
{
    public abstract class AdvancedRangeBase : RangeBase
    {
        #region DependencyProperty #1. ConvertedValue

        /// <summary>
        /// Defaults to 1 and is coerced into the converted bounds on every set. Its change callback
        /// maps the new value back into Value unless the class itself is writing it.
        /// </summary>
        public static readonly DependencyProperty ConvertedValueProperty = DependencyProperty
                                                                            .Register("ConvertedValue"
                                                                                    , typeof(double)
                                                                                    , typeof(AdvancedRangeBase)
                                                                                    , new FrameworkPropertyMetadata(
                                                                                        Convert.ToDouble(1d)
                                                                                      , onConvertedValueChanged
                                                                                      , onCoerceConvertedValue)
                                                                            );

        /// <summary>
        /// True while this class assigns ConvertedMinimum, ConvertedMaximum or ConvertedValue
        /// itself. Property-changed callbacks run synchronously inside the setter, so a
        /// ConvertedValue change raised during that assignment, including one caused by re-coercion
        /// after a bound moves, is not reverse-mapped into Value.
        /// </summary>
        private bool m_isCalculatingConvertedValue = false;
        /// <summary>
        /// True while Value is being assigned from a ConvertedValue change. OnValueChanged reads it
        /// through ShouldSkipCalculateConvertedValueOnValueChanged and then does not recompute
        /// ConvertedValue, so Apply(Reverse(x)) cannot overwrite the value that was just set.
        /// </summary>
        private bool m_isUpdatingFromConvertedValueChange = false;

        /// <summary>
        /// Passes the raw value to the overridable clamp; any object that is not an
        /// AdvancedRangeBase keeps its value unchanged.
        /// </summary>
        private static object onCoerceConvertedValue(DependencyObject d, object baseValue)
        {
            var advancedRangeBase = d as AdvancedRangeBase;
            if (advancedRangeBase != null)
            {
                return advancedRangeBase.OnCoerceConvertedValue((double)baseValue);
            }
            else
            {
                return baseValue;
            }
        }

        /// <summary>
        /// Forwards old and new values, unboxed to double, to the instance hook that performs the
        /// write-back.
        /// </summary>
        private static void onConvertedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var advancedRangeBase = d as AdvancedRangeBase;
            if (advancedRangeBase == null) return;

            advancedRangeBase.OnConvertedValueChanged((double)e.OldValue, (double)e.NewValue);
        }

        public double ConvertedValue
        {
            get
            {
                return (double)GetValue(ConvertedValueProperty);
            }
            set
            {
                SetValue(ConvertedValueProperty, value);
            }
        }

        #endregion

        #region DependencyProperty #2. ConvertedMaximum

        /// <summary>
        /// The defaults of 2 here and 1 for ConvertedMinimum apply only until CalculateAll runs
        /// during initialization.
        /// </summary>
        public static readonly DependencyProperty ConvertedMaximumProperty = DependencyProperty
                                                                             .Register("ConvertedMaximum"
                                                                                     , typeof(double)
                                                                                     , typeof(AdvancedRangeBase)
                                                                                     , new FrameworkPropertyMetadata(
                                                                                         Convert.ToDouble(2d)
                                                                                       , onConvertedMaximumChanged)
                                                                             );

        private static void onConvertedMaximumChanged(DependencyObject d
                                                    , DependencyPropertyChangedEventArgs e)
        {
            var advancedRangeBase = d as AdvancedRangeBase;
            if (advancedRangeBase == null) return;
            // Re-runs OnCoerceConvertedValue against the new bound before the step sizes are
            // rescaled, so ConvertedValue never stays outside the updated range.
            advancedRangeBase.CoerceValue(ConvertedValueProperty);
            advancedRangeBase.OnConvertedMaximumChanged((double)e.OldValue, (double)e.NewValue);
        }

        public double ConvertedMaximum
        {
            get
            {
                return (double)GetValue(ConvertedMaximumProperty);
            }
            set
            {
                SetValue(ConvertedMaximumProperty, value);
            }
        }

        #endregion

        #region DependencyProperty #3. ConvertedMinimum

        public static readonly DependencyProperty ConvertedMinimumProperty = DependencyProperty
                                                                             .Register("ConvertedMinimum"
                                                                                     , typeof(double)
                                                                                     , typeof(AdvancedRangeBase)
                                                                                     , new FrameworkPropertyMetadata(
                                                                                         Convert.ToDouble(1d)
                                                                                       , onConvertedMinimumChanged)
                                                                             );

        private static void onConvertedMinimumChanged(DependencyObject d
                                                    , DependencyPropertyChangedEventArgs e)
        {
            var advancedRangeBase = d as AdvancedRangeBase;
            if (advancedRangeBase == null) return;
            // Same order as for the maximum: clamp ConvertedValue first, then rescale the steps
            // that depend on both bounds.
            advancedRangeBase.CoerceValue(ConvertedValueProperty);
            advancedRangeBase.OnConvertedMinimumChanged((double)e.OldValue, (double)e.NewValue);
        }

        public double ConvertedMinimum
        {
            get
            {
                return (double)GetValue(ConvertedMinimumProperty);
            }
            set
            {
                SetValue(ConvertedMinimumProperty, value);
            }
        }
        #endregion

        #region DependencyProperty #4. ConvertedSmallChange

        /// <summary>
        /// Has no change callback: it is derived from SmallChange, and a value set here is not
        /// written back and is replaced at the next recalculation. ConvertedLargeChange behaves the
        /// same way.
        /// </summary>
        public static readonly DependencyProperty ConvertedSmallChangeProperty = DependencyProperty
                                                                                 .Register("ConvertedSmallChange"
                                                                                         , typeof(double)
                                                                                         , typeof(AdvancedRangeBase)
                                                                                         , new FrameworkPropertyMetadata(
                                                                                             Convert.ToDouble(1d))
                                                                                 );

        public double ConvertedSmallChange
        {
            get
            {
                return (double)GetValue(ConvertedSmallChangeProperty);
            }
            set
            {
                SetValue(ConvertedSmallChangeProperty, value);
            }
        }

        #endregion

        #region DependencyProperty #5. ConvertedLargeChange

        public static readonly DependencyProperty ConvertedLargeChangeProperty = DependencyProperty
                                                                                 .Register("ConvertedLargeChange"
                                                                                         , typeof(double)
                                                                                         , typeof(AdvancedRangeBase)
                                                                                         , new FrameworkPropertyMetadata(
                                                                                             Convert.ToDouble(1d))
                                                                                 );

        public double ConvertedLargeChange
        {
            get
            {
                return (double)GetValue(ConvertedLargeChangeProperty);
            }
            set
            {
                SetValue(ConvertedLargeChangeProperty, value);
            }
        }

        #endregion

        #region DependencyProperty #6. MathematicalFormula

        /// <summary>
        /// Null means the identity mapping in both directions; replacing it recalculates every
        /// converted property.
        /// </summary>
        public static readonly DependencyProperty MathematicalFormulaProperty = DependencyProperty
                                                                                .Register("MathematicalFormula"
                                                                                        , typeof(IMathematicalFormula)
                                                                                        , typeof(AdvancedRangeBase)
                                                                                        , new FrameworkPropertyMetadata(
                                                                                            null
                                                                                          , onMathematicalFormulaChanged)
                                                                                );

        private static void onMathematicalFormulaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var advancedRangeBase = d as AdvancedRangeBase;
            if (advancedRangeBase == null) return;
            advancedRangeBase.OnMathematicalFormulaChanged((IMathematicalFormula)e.OldValue
                                                         , (IMathematicalFormula)e.NewValue);
        }

        public IMathematicalFormula MathematicalFormula
        {
            get
            {
                return (IMathematicalFormula)GetValue(MathematicalFormulaProperty);
            }
            set
            {
                SetValue(MathematicalFormulaProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// RangeBase offers no overridable hook for step changes, so the metadata override adds
        /// callbacks for this type, with defaults of 0.1 and 1, that keep the converted steps
        /// current.
        /// </summary>
        static AdvancedRangeBase()
        {
            SmallChangeProperty.OverrideMetadata(typeof(AdvancedRangeBase),
                                                 new FrameworkPropertyMetadata(Convert.ToDouble(0.1), onSmallChangeChanged));

            LargeChangeProperty.OverrideMetadata(typeof(AdvancedRangeBase),
                                                 new FrameworkPropertyMetadata(Convert.ToDouble(1d),
                                                                               onLargeChangeChanged));
        }

        private static void onSmallChangeChanged(DependencyObject d
                                               , DependencyPropertyChangedEventArgs e)
        {
            var advancedRangeBase = d as AdvancedRangeBase;
            if (advancedRangeBase == null) return;
            advancedRangeBase.OnSmallChangeChanged((double)e.OldValue, (double)e.NewValue);
        }

        private static void onLargeChangeChanged(DependencyObject d
                                               , DependencyPropertyChangedEventArgs e)
        {
            var advancedRangeBase = d as AdvancedRangeBase;
            if (advancedRangeBase == null) return;
            advancedRangeBase.OnLargeChangeChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// Returns the input unchanged when no formula is set.
        /// </summary>
        protected double ApplyMath(double value)
        {
            return MathematicalFormula == null ? value : MathematicalFormula.Apply(value);
        }

        /// <summary>
        /// The bounds come first because ConvertedValue is clamped against them and both step
        /// rescales read them. If Value were converted before the bounds moved, it could be clamped
        /// against stale bounds.
        /// </summary>
        protected virtual void CalculateAll()
        {
            CalculateConvertedMinimum();
            CalculateConvertedMaximum();
            CalculateConvertedValue();
            CalculateConvertedSmallChange();
            CalculateConvertedLargeChange();
        }

        protected void CalculateConvertedLargeChange()
        {
            // Uses the native step, the native bounds and the current converted bounds, so it has
            // to run after the converted bounds are up to date.
            ConvertedLargeChange = NumberHelper.RescaleStep(LargeChange, Minimum, Maximum, ConvertedMinimum, ConvertedMaximum);
        }

        protected void CalculateConvertedMaximum()
        {
            // Raises the flag around the assignment because the bound's change callback re-coerces
            // ConvertedValue, and any change that produces must not flow back into Value.
            m_isCalculatingConvertedValue = true;
            ConvertedMaximum = ApplyMath(Maximum);
            m_isCalculatingConvertedValue = false;
        }

        protected void CalculateConvertedMinimum()
        {
            m_isCalculatingConvertedValue = true;
            // Follows the same flag pattern as CalculateConvertedMaximum, for the same reason.
            ConvertedMinimum = ApplyMath(Minimum);
            m_isCalculatingConvertedValue = false;
        }

        protected void CalculateConvertedSmallChange()
        {
            ConvertedSmallChange = NumberHelper.RescaleStep(SmallChange, Minimum, Maximum, ConvertedMinimum, ConvertedMaximum);
        }

        protected void CalculateConvertedValue()
        {
            double convertedValue = ApplyMath(Value);
            // When the formula yields NaN for the current Value, ConvertedValue keeps its previous
            // value and is not set to NaN.
            if (double.IsNaN(convertedValue))
                return;
            m_isCalculatingConvertedValue = true;
            ConvertedValue = convertedValue;
            m_isCalculatingConvertedValue = false;
        }

        protected virtual double OnCoerceConvertedValue(double baseValue)
        {
            // Ensure that ConvertedValue is between ConvertedMinimum and ConvertedMaximum
            double lower = Math.Min(ConvertedMinimum, ConvertedMaximum);
            // With bounds 1 and 100, a base value of 150 becomes 100 and -5 becomes 1. A NaN base
            // value fails both comparisons and is returned unchanged.
            double upper = Math.Max(ConvertedMinimum, ConvertedMaximum);
            if (baseValue < lower)
                baseValue = lower;
            // If the converted bounds come out inverted (a decreasing formula), the clamp uses the
            // smaller and the larger of the two bounds.
            if (baseValue > upper)
                baseValue = upper;
            return baseValue;
        }

        /// <summary>
        /// Both converted steps are scaled against the converted bounds, so a change to either
        /// bound means they must be recalculated.
        /// </summary>
        protected virtual void OnConvertedMaximumChanged(double oldValue, double newValue)
        {
            CalculateConvertedLargeChange();
            CalculateConvertedSmallChange();
        }

        protected virtual void OnConvertedMinimumChanged(double oldValue, double newValue)
        {
            CalculateConvertedLargeChange();
            CalculateConvertedSmallChange();
        }

        /// <summary>
        /// Runs only when ConvertedValue is set from outside this class. The new value is mapped
        /// back through Reverse, and a NaN result leaves Value as it is. Setting Value then passes
        /// through RangeBase's own coercion to Minimum and Maximum.
        /// </summary>
        protected virtual void OnConvertedValueChanged(double oldValue, double newValue)
        {
            if (m_isCalculatingConvertedValue)
                return;
            double val = ReverseMath(newValue);
            if (double.IsNaN(val)) return;
            m_isUpdatingFromConvertedValueChange = true;
            Value = val;
            m_isUpdatingFromConvertedValueChange = false;
        }

        /// <summary>
        /// CalculateAll runs before the base call, so converted properties are already consistent
        /// when base.OnInitialized raises the Initialized event, whatever order markup set the
        /// properties in.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            CalculateAll();
            base.OnInitialized(e);
        }

        /// <summary>
        /// LargeChange changes only affect ConvertedLargeChange; the bounds and ConvertedValue are
        /// left as they are.
        /// </summary>
        protected virtual void OnLargeChangeChanged(double oldValue, double newValue)
        {
            CalculateConvertedLargeChange();
        }

        protected virtual void OnMathematicalFormulaChanged(IMathematicalFormula oldValue
                                                          , IMathematicalFormula newValue)
        {
            // A new formula changes every forward mapping, so all converted properties are rebuilt
            // in dependency order. Old and new formulas are not compared.
            CalculateAll();
        }

        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            // The converted maximum is updated before the base handler runs. Its own change
            // callback re-clamps ConvertedValue and rescales both steps.
            CalculateConvertedMaximum();
            base.OnMaximumChanged(oldMaximum, newMaximum);
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            // Same ordering as OnMaximumChanged, for the lower bound.
            CalculateConvertedMinimum();
            base.OnMinimumChanged(oldMinimum, newMinimum);
        }

        protected virtual void OnSmallChangeChanged(double oldValue, double newValue)
        {
            // SmallChange changes only affect ConvertedSmallChange.
            CalculateConvertedSmallChange();
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            // Skipped while Value is being written from ConvertedValue. Otherwise the forward
            // mapping of the new Value becomes the new ConvertedValue.
            if (!ShouldSkipCalculateConvertedValueOnValueChanged())
                CalculateConvertedValue();
            base.OnValueChanged(oldValue, newValue);
        }

        protected double ReverseMath(double value)
        {
            // Inverse of ApplyMath: returns the input unchanged when no formula is set.
            return MathematicalFormula == null ? value : MathematicalFormula.Reverse(value);
        }

        /// <summary>
        /// Overridable so derived classes can add further conditions for skipping the recompute.
        /// The default reports only the write-back flag.
        /// </summary>
        protected virtual bool ShouldSkipCalculateConvertedValueOnValueChanged()
        {
            return m_isUpdatingFromConvertedValueChange;
        }
    }
}
