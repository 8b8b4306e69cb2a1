namespace DalroVio.Audio.Models.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using DalroVio.Audio.Common;
    using DalroVio.Collections.ObjectModel;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Firmware;

    /// <summary>
    /// This class represents a <see cref="IValueConverter"/> to convert a component into its firmware version table.
    /// </summary>
    [ValueConversion(typeof(IComponent), typeof(ReadOnlyDictionary<string, string>))]
    public class ComponentToFirmwareVersionTableConverter : IValueConverter
    {
        /// <summary>
        /// Gets the default instance of the converter class.
        /// </summary>
        public static ComponentToFirmwareVersionTableConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        #region IValueConverter implementation

        /// <summary>
        /// Converts a component into the firmware version table of its firmware aware parent.
        /// </summary>
        /// <param name="value">The source value to convert.</param>
        /// <param name="targetType">The target type (unused).</param>
        /// <param name="parameter">A optional parameter of the converter (unused).</param>
        /// <param name="culture">Thee culture for the parameter converter (unused).</param>
        /// <returns>The firmware version table, or an empty one if the parent has none.</returns>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Walks up to the nearest firmware-aware ancestor. When there is none, the target
            // keeps its value.
            if (value is IComponent component
                && component.ParentOrDefault<IFirmwareVersionsAwareComponentContainer>() is IFirmwareVersionsAwareComponentContainer parentWareContainer)
            {
                // A null table is replaced by FirmwareVersion.Empty, so the display shows an empty
                // table rather than nothing.
                return parentWareContainer.FirmwareVersion ?? FirmwareVersion.Empty;
            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back a firmware version table to a component");
        }

        #endregion

        #region Private members

        private static class Instancer
        {
            internal static readonly ComponentToFirmwareVersionTableConverter _Instance = new ComponentToFirmwareVersionTableConverter();
        }

        #endregion
    }
}
