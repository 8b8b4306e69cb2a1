using System;
using System.Linq;
using System.Windows.Data;
using DalroVio.Entities;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    /// <summary>
    /// Represent a class used to convert from a SourceOrDestination couple into a time span representing preset transfer duration.
    /// </summary>
    public class SourceAndDestinationToTimeSpanMultiConverter : IMultiValueConverter
    {
        #region Constructors
        /// <summary>
        /// Initialize a new instance of SourceAndDestinationToTimeSpanMultiConverter class.
        /// </summary>
        public SourceAndDestinationToTimeSpanMultiConverter()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the shared default instance of the converter.
        /// </summary>
        public static SourceAndDestinationToTimeSpanMultiConverter Default
        {
            // Every read returns the same instance held in the nested Instancer class, so bindings
            // can share one converter instead of creating their own.
            get { return Instancer._Instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts source values to a value for the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the MultiBinding produces.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null array or fewer than two values gives Binding.DoNothing. Values past the
            // second are ignored.
            if (values != null && values.Length >= 2)
            {
                // WPF passes DependencyProperty.UnsetValue while a source binding has no value
                // yet. That value fails this type test and also ends in Binding.DoNothing.
                if (values[0] is SourceOrDestination && values[1] is SourceOrDestination)
                {
                    SourceOrDestination firstValue = (SourceOrDestination)values[0];
                    SourceOrDestination secondValue = (SourceOrDestination)values[1];

                    // Transfers within one memory type get no estimate, because equal types fall
                    // through to Binding.DoNothing.
                    if (firstValue.MemorySlot.MemoryType != secondValue.MemorySlot.MemoryType)
                    {
                        TimeSpan result;

                        // Durations depend on direction, not just on the pair: MEM to EEPROM is 30
                        // min, but EEPROM to MEM is 25 min. Any type other than MEM or EEPROM
                        // lands in the final else branches.
                        if (firstValue.MemorySlot.MemoryType == MemoryTypeEnum.MEM)
                        {
                            if (secondValue.MemorySlot.MemoryType == MemoryTypeEnum.EEPROM)
                            {
                                result = TimeSpan.FromMinutes(30);
                            }
                            else
                            {
                                if (secondValue.MemorySlot.MemoryType == MemoryTypeEnum.MEM)
                                {
                                    throw new InvalidOperationException();
                                }

                                // MEM to any type other than EEPROM is 1.5 h, that is 90 minutes.
                                result = TimeSpan.FromHours(1.5);
                            }
                        }
                        else if (firstValue.MemorySlot.MemoryType == MemoryTypeEnum.EEPROM)
                        {
                            if (secondValue.MemorySlot.MemoryType == MemoryTypeEnum.EEPROM)
                            {
                                throw new InvalidOperationException();
                            }
                            else if (secondValue.MemorySlot.MemoryType == MemoryTypeEnum.MEM)
                            {
                                result = TimeSpan.FromMinutes(25);
                            }
                            else
                            {
                                // EEPROM to any type other than MEM is 2.25 h, that is 2 h 15 min.
                                // The reverse direction below uses the same value.
                                result = TimeSpan.FromHours(2.25);
                            }
                        }
                        else
                        {
                            if (secondValue.MemorySlot.MemoryType == MemoryTypeEnum.EEPROM)
                            {
                                result = TimeSpan.FromHours(2.25);
                            }
                            else if (secondValue.MemorySlot.MemoryType == MemoryTypeEnum.MEM)
                            {
                                result = TimeSpan.FromHours(1);
                            }
                            else
                            {
                                // Reached only when both types are neither MEM nor EEPROM and
                                // differ from each other.
                                result = TimeSpan.FromHours(3);
                            }
                        }

                        return (result);
                    }
                }
            }

            // Binding.DoNothing leaves the target value unchanged, so a previously shown duration
            // stays visible when the inputs stop forming a valid pair.
            return (Binding.DoNothing);
        }

        /// <summary>
        /// Backward conversion is not supported.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Never returns; always throws.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // A binding using this converter must be one-way. A two-way binding would reach this
            // call and throw whenever the target value changes.
            throw new NotSupportedException("Cannot perform backward conversion between a time span and a presets source/destination couple");
        }
        #endregion

        #region Classes
        /// <summary>
        /// Represent singleton pattern instantiation.
        /// </summary>
        private static class Instancer
        {
            #region Private Fields
            internal static readonly SourceAndDestinationToTimeSpanMultiConverter _Instance = new SourceAndDestinationToTimeSpanMultiConverter();
            #endregion
        }
        #endregion
    }
}
