/*
 * Decides whether a preset lock or unlock field is shown, using the action, the locking mode and
 * the device family from a multi-binding, with the field kind passed as the converter parameter.
 * Two shared instances differ only in whether the final decision is inverted. Group fields answer
 * with Visible or Hidden, while single-slot fields answer with a boolean. A field kind outside the
 * four handled cases falls through to Binding.DoNothing, so the target keeps its current value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Entities;
using DalroVio.Entities;
using DalroVio.Extensions;
using FieldType = DalroVio.Audio.Features.PresetManager.FieldType;
using PresetSlotLockingMode = DalroVio.Audio.Features.PresetManager.PresetSlotLockingMode;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IMultiValueConverter"/> that converts actions and mode to visibility based on type of action
    /// </summary>
    public class ActionAndModeToVisibilityMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// Set once at construction and applied last in every branch, so Not shows a field exactly
        /// where Default hides it.
        /// </summary>
        readonly bool m_negate;

        /// <summary>
        /// Gets the default <see cref="ActionAndModeToVisibilityMultiConverter"/>
        /// </summary>
        public static ActionAndModeToVisibilityMultiConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Gets the default negating <see cref="ActionAndModeToVisibilityMultiConverter"/>
        /// </summary>
        public static ActionAndModeToVisibilityMultiConverter Not { get { return Instancer._Not; } }

        /// <summary>
        /// Private, so the only instances are the two cached ones exposed through Default and Not.
        /// </summary>
        ActionAndModeToVisibilityMultiConverter(bool negate)
        {
            m_negate = negate;
        }

        /// <summary>
        /// Converts source values to a value for the binding target.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>A converted value.</returns>
        public object? Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
        {
            if (
                values != null &&
                values.Length > 1)
            {
                // The bound values are read by position: action first, then locking mode, then the
                // device family at index 2.
                values[0].TryConvertTo(out PresetsActions action);
                values[1].TryConvertTo(out PresetSlotLockingMode mode);
                values[3].TryConvertTo(out SourceOrDestination? sourceOrDestination);
                // The converter parameter selects which of the four fields is being evaluated.
                parameter.TryConvertTo(out FieldType fieldType);

                // Anything that is not an IDeviceFamily becomes null, which leaves both
                // single-slot decisions at false before negation.
                var family = values[2] as IDeviceFamily;
                var shouldBeVisible = false;

                switch (fieldType)
                {
                    case FieldType.GroupLock:
                        // Group locking needs both the Store action and Group mode; Group mode
                        // with any other action gives Hidden.
                        shouldBeVisible = action == PresetsActions.Store && mode == PresetSlotLockingMode.Group;
                        if (m_negate) shouldBeVisible=!shouldBeVisible;
                        return shouldBeVisible ? Visibility.Visible : Visibility.Hidden;

                    case FieldType.GroupUnLock:
                        // Group unlocking depends only on the mode, so the field appears for every
                        // action once the mode is Group.
                        shouldBeVisible = mode == PresetSlotLockingMode.Group;
                        if (m_negate) shouldBeVisible=!shouldBeVisible;
                        return shouldBeVisible ? Visibility.Visible : Visibility.Hidden;

                    case FieldType.SingleLock:
                        // Single-slot fields stay hidden unless the family supports slot locking
                        // and also allows locking one slot.
                        if (family != null && family.SupportPresetSlotLocking && family.CanLockSingleSlot())
                             shouldBeVisible =  action == PresetsActions.Store && mode != PresetSlotLockingMode.Group;
                        if (m_negate) shouldBeVisible=!shouldBeVisible;
                        // Returns the boolean itself rather than a Visibility value.
                        return shouldBeVisible;

                    case FieldType.SingleUnlock:
                        if (family != null && family.SupportPresetSlotLocking && family.CanLockSingleSlot())
                        {
                            // Mirrors group unlocking: any mode other than Group shows the field,
                            // whatever the action.
                            shouldBeVisible =  mode != PresetSlotLockingMode.Group;
                        }
                        if (m_negate) shouldBeVisible=!shouldBeVisible;
                        return shouldBeVisible;
                }
            }

            // Binding.DoNothing leaves the target property untouched instead of applying a
            // fallback.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Use is unsupported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Never return a value</returns>
        /// <exception cref="NotSupportedException"></exception>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a boolean value to a presets entry");
        }

        /// <summary>
        /// Holds the two shared instances, created with negate set to false and to true.
        /// </summary>
        static class Instancer
        {
            internal static readonly ActionAndModeToVisibilityMultiConverter _Instance = new ActionAndModeToVisibilityMultiConverter(false);
            internal static readonly ActionAndModeToVisibilityMultiConverter _Not = new ActionAndModeToVisibilityMultiConverter(true);
        }
    }
}
