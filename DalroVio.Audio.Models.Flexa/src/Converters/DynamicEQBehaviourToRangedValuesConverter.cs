/*
 * Supplies slider bounds and step sizes for dynamic EQ attack time, release time and threshold,
 * chosen by the filter's Peak or RMS behaviour. Each of three shared instances fixes one quantity
 * at construction. The bound value gives the behaviour, and the ConverterParameter names the
 * wanted figure: Maximum, Minimum, LargeChange or SmallChange. Convert routes to one of three
 * lookup methods, each a nested switch that returns a boxed double.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.Enums;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class DynamicEQBehaviourToRangedValuesConverter : IValueConverter
    {
        /// <summary>
        /// Selects which quantity an instance reports on.
        /// </summary>
        private enum TargetType
        {
            AttackTime,
            ReleaseTime,
            Threshold
        }

        /// <summary>
        /// Set once in the constructor and read by Convert to choose the lookup method.
        /// </summary>
        private readonly TargetType m_targetType;

        public static DynamicEQBehaviourToRangedValuesConverter ToAttackTimeRanged{get { return Instancer._ToAttackTime; }}
        public static DynamicEQBehaviourToRangedValuesConverter ToReleaseTimeRanged{get { return Instancer._ToReleaseTime; }}
        public static DynamicEQBehaviourToRangedValuesConverter ToThresholdRanged{get { return Instancer._ToThreshold; }}

        /// <summary>
        /// Private, so the only instances are the three held by Instancer.
        /// </summary>
        private DynamicEQBehaviourToRangedValuesConverter(TargetType targetType)
        {
            m_targetType = targetType;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both inputs must already be their enum types. A plain string ConverterParameter
            // written in XAML fails this check and yields DoNothing.
            if (!(value is DynamicEqFilterBehavior) || !(parameter is DynamicEQBehaviourToRangedValuesConverterResultType))
            {
                return Binding.DoNothing;
            }

            var behavior = (DynamicEqFilterBehavior) value;
            var resultType = (DynamicEQBehaviourToRangedValuesConverterResultType) parameter;

            // Each of the three static instances was built with a defined TargetType, so they
            // never reach the default branch.
            switch (m_targetType)
            {
                    case TargetType.AttackTime:
                        return attackTimeResult(behavior, resultType);
                    case TargetType.ReleaseTime:
                        return releaseTimeResult(behavior, resultType);
                    case TargetType.Threshold:
                        return thresholdResult(behavior, resultType);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns attack-time bounds and steps. For example, Peak with Maximum gives 2000, while
        /// RMS with Maximum gives 30. An undefined behaviour or result type throws
        /// ArgumentOutOfRangeException, which escapes the binding instead of returning DoNothing.
        /// </summary>
        private object attackTimeResult(DynamicEqFilterBehavior behavior, DynamicEQBehaviourToRangedValuesConverterResultType resultType)
        {
            switch (behavior)
            {
                case DynamicEqFilterBehavior.Peak:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            // The d suffix makes whole numbers box as double, like the fractional
                            // literals, so every branch yields the same type.
                            return 2000d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 0.3;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 1d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 0.1;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                // RMS spans 0.01 to 30, with a large step of 0.1 and a small step of 0.01, far
                // narrower than Peak's 0.3 to 2000.
                case DynamicEqFilterBehavior.RMS:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 30d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 0.01;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 0.1;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 0.01;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                default:
                    throw new ArgumentOutOfRangeException("behavior", behavior, null);
            }
        }

        /// <summary>
        /// Same layout as attackTimeResult. Peak spans 3 to 8000 with steps of 10 and 1.
        /// </summary>
        private object releaseTimeResult(DynamicEqFilterBehavior behavior, DynamicEQBehaviourToRangedValuesConverterResultType resultType)
        {
            switch (behavior)
            {
                case DynamicEqFilterBehavior.Peak:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 8000d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 3d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 10d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 1d;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                // RMS release values match the RMS attack-time values exactly, so a change to one
                // set does not carry over to the other.
                case DynamicEqFilterBehavior.RMS:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 30d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 0.01;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 0.1;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 0.01;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                default:
                    throw new ArgumentOutOfRangeException("behavior", behavior, null);
            }
        }

        /// <summary>
        /// Threshold bounds: Peak runs from 1 to 380 and RMS from 0.1 to 300, both with a large
        /// step of 5 and a small step of 0.1.
        /// </summary>
        private object thresholdResult(DynamicEqFilterBehavior behavior, DynamicEQBehaviourToRangedValuesConverterResultType resultType)
        {
            switch (behavior)
            {
                case DynamicEqFilterBehavior.Peak:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 380d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 1d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 5d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 0.1;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                case DynamicEqFilterBehavior.RMS:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 300d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 0.1;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 5d;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 0.1;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                default:
                    throw new ArgumentOutOfRangeException("behavior", behavior, null);
            }
        }

        /// <summary>
        /// Throws, so these instances suit only one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Holds the three shared instances, one per TargetType.
        /// </summary>
        private static class Instancer
        {
            public static readonly DynamicEQBehaviourToRangedValuesConverter _ToAttackTime = new DynamicEQBehaviourToRangedValuesConverter(TargetType.AttackTime);
            public static readonly DynamicEQBehaviourToRangedValuesConverter _ToReleaseTime = new DynamicEQBehaviourToRangedValuesConverter(TargetType.ReleaseTime);
            public static readonly DynamicEQBehaviourToRangedValuesConverter _ToThreshold = new DynamicEQBehaviourToRangedValuesConverter(TargetType.Threshold);
        }
    }
}
