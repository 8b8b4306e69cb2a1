using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Extensions;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Converter to obtain the width of a column if is to be centered
    /// </summary>
    public class PresetsActionsToWidthConverter : IMultiValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="PresetsActionsToWidthConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static PresetsActionsToWidthConverter Default
        {
            get { return PresetsActionsToWidthConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Expects at least two values, in this order: the action, then the destination. The result
        /// is a double because WPF sizes are doubles. Only Push to a DSP4 destination gives 60;
        /// every other pair gives 0, so the column takes space only then. If either value fails to
        /// convert, the target is left unchanged.
        /// </summary>
        public object Convert(object[] value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            PresetsActions inPresetsActions;
            SourceOrDestination inDest;

            //if all types were converted successfully
            if (value[0].TryConvertTo(out inPresetsActions) && value[1].TryConvertTo(out inDest))
            {
                //if its affirming the action and memory type is DSP memory prot.
                if (inPresetsActions == PresetsActions.Push && inDest.MemorySlot.MemoryType == MemoryTypeEnum.DSP4)
                    return 60d;
                else
                    return 0d;
            }
            else
                //if its not, do nothing
                return Binding.DoNothing;
        }

        /// <summary>
        /// One-way converter; writing back always throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a int value to a presets actions");
        }

        #endregion

        #region Private Static Classes

        /// <summary>
        /// Created once by the runtime and shared by all bindings.
        /// </summary>
        private static class Instancer
        {
            #region Static Fields

            internal static readonly PresetsActionsToWidthConverter _Instance = new PresetsActionsToWidthConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
