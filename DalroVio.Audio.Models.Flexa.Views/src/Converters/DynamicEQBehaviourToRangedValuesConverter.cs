/*
 * Supplies the limits and step sizes for three dynamic EQ settings: attack time, release time and
 * threshold. The numbers depend on whether the bound filter behaviour is Classic or ExpFilter.
 * There are three shared instances, and each is fixed at construction to one setting through
 * m_targetType. Each takes the behaviour as the bound value and a
 * DynamicEQBehaviourToRangedValuesConverterResultType as the parameter, which names whether to
 * return Maximum, Minimum, LargeChange or SmallChange. Convert checks both inputs and dispatches
 * to one private table method per setting, and every result is a boxed double.
 */
using DalroVio.Audio.Models.Flexa.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class DynamicEQBehaviourToRangedValuesConverter : IValueConverter
    {
        #region inner classs

        /// <summary>
        /// Selects which of the three tables an instance reads.
        /// </summary>
        private enum TargetType
        {
            AttackTime,
            ReleaseTime,
            Threshold
        }

        /// <summary>
        /// Holds the three shared instances, one per TargetType; because the constructor is
        /// private, code outside the class is limited to these.
        /// </summary>
        private static class Instancer
        {
            internal static readonly DynamicEQBehaviourToRangedValuesConverter _ToAttackTime = new DynamicEQBehaviourToRangedValuesConverter(TargetType.AttackTime);
            internal static readonly DynamicEQBehaviourToRangedValuesConverter _ToReleaseTime = new DynamicEQBehaviourToRangedValuesConverter(TargetType.ReleaseTime);
            internal static readonly DynamicEQBehaviourToRangedValuesConverter _ToThreshold = new DynamicEQBehaviourToRangedValuesConverter(TargetType.Threshold);
        }

        #endregion

        #region fields

        /// <summary>
        /// Readonly and set only in the constructor, so an instance always answers for the same
        /// setting whatever behaviour it is bound to.
        /// </summary>
        private readonly TargetType m_targetType;

        #endregion

        #region constructor

        private DynamicEQBehaviourToRangedValuesConverter(TargetType targetType)
        {
            m_targetType = targetType;
        }

        #endregion

        #region properties

        public static DynamicEQBehaviourToRangedValuesConverter ToAttackTimeRanged
        {
            get { return Instancer._ToAttackTime; }
        }

        public static DynamicEQBehaviourToRangedValuesConverter ToReleaseTimeRanged
        {
            get { return Instancer._ToReleaseTime; }
        }

        public static DynamicEQBehaviourToRangedValuesConverter ToThresholdRanged
        {
            get { return Instancer._ToThreshold; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Example: ToReleaseTimeRanged with behaviour Classic and parameter Minimum returns 3.0;
        /// with ExpFilter it returns 0.01.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DynamicEqFilterBehavior behavior;
            DynamicEQBehaviourToRangedValuesConverterResultType resultType;

            // A value that isn't a DynamicEqFilterBehavior, or a parameter that isn't the
            // result-type enum, returns DoNothing. A parameter written in XAML as plain text
            // arrives as a string, so it fails this test too.
            if (!(value is DynamicEqFilterBehavior) || !(parameter is DynamicEQBehaviourToRangedValuesConverterResultType))
                return Binding.DoNothing;
            behavior = (DynamicEqFilterBehavior)value;
            resultType = (DynamicEQBehaviourToRangedValuesConverterResultType)parameter;

            // Dispatch uses the instance's fixed setting, not anything in the binding.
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
        /// Attack-time table: Classic spans 0.3 to 2000.0 with steps of 1.0 and 0.1, and ExpFilter
        /// spans 0.01 to 30.0 with steps of 0.1 and 0.01. Here an unlisted behaviour or result type
        /// throws ArgumentOutOfRangeException instead of returning DoNothing as the type checks in
        /// Convert do.
        /// </summary>
        private object attackTimeResult(DynamicEqFilterBehavior behavior, DynamicEQBehaviourToRangedValuesConverterResultType resultType)
        {
            switch (behavior)
            {
                case DynamicEqFilterBehavior.Classic:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 2000.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 0.3;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 1.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 0.1;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                case DynamicEqFilterBehavior.ExpFilter:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 30.0;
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
        /// Release-time table: Classic spans 3.0 to 8000.0 with steps of 10.0 and 1.0. The
        /// ExpFilter row repeats the attack-time ExpFilter numbers, but as separate literals, so
        /// changing one leaves the other as it is.
        /// </summary>
        private object releaseTimeResult(DynamicEqFilterBehavior behavior, DynamicEQBehaviourToRangedValuesConverterResultType resultType)
        {
            switch (behavior)
            {
                case DynamicEqFilterBehavior.Classic:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 8000.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 3.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 10.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 1.0;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                case DynamicEqFilterBehavior.ExpFilter:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 30.0;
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
        /// Threshold table: Classic spans 1.0 to 380.0 and ExpFilter spans 0.1 to 300.0. Both use a
        /// large step of 5.0 and a small step of 0.1, so only the limits depend on behaviour.
        /// </summary>
        private object thresholdResult(DynamicEqFilterBehavior behavior, DynamicEQBehaviourToRangedValuesConverterResultType resultType)
        {
            switch (behavior)
            {
                case DynamicEqFilterBehavior.Classic:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 380.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 1.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 5.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.SmallChange:
                            return 0.1;
                        default:
                            throw new ArgumentOutOfRangeException("resultType", resultType, null);
                    }
                case DynamicEqFilterBehavior.ExpFilter:
                    switch (resultType)
                    {
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Maximum:
                            return 300.0;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.Minimum:
                            return 0.1;
                        case DynamicEQBehaviourToRangedValuesConverterResultType.LargeChange:
                            return 5.0;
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
        /// One-way only; a limit or step cannot be turned back into a behaviour.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
