/*
 * Two shared instances turn a RoomType value into either an image or a localized tooltip string,
 * and the private constructor fixes which one for each instance. Amp rooms get the amplifier
 * variant of each output, and every other room type gets the other variant. A value that is not a
 * RoomType leaves the binding target unchanged.
 */
using Armonia.Workspace.Localization;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Images;
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Converters
{
    /// <summary>
    /// Converts a <see cref="RoomType"/> to an image or to a tooltip
    /// </summary>
    public class RoomTypeToUIElementsConverter : IValueConverter
    {
        #region Static methods and fields
        private enum ResultType
        {
            Image,
            Tooltip
        }

        private static class Instancer
        {
            internal static readonly RoomTypeToUIElementsConverter _ToImage = new RoomTypeToUIElementsConverter(ResultType.Image);
            internal static readonly RoomTypeToUIElementsConverter _ToTooltip = new RoomTypeToUIElementsConverter(ResultType.Tooltip);
        }

        /// <summary>
        /// Gets the type of converter that converts the <see cref="RoomType"/> to Image
        /// </summary>
        public static RoomTypeToUIElementsConverter ToImage => Instancer._ToImage;

        /// <summary>
        /// Gets the type of converter that converts the <see cref="RoomType"/> to Tooltip
        /// </summary>
        public static RoomTypeToUIElementsConverter ToTooltip => Instancer._ToTooltip;
        #endregion

        private readonly ResultType m_resultType;

        private RoomTypeToUIElementsConverter(ResultType resultType)
        {
            m_resultType = resultType;
        }
        #region IValueConverter Membri di

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast to a nullable gives null both for null and for any value that is not a
            // RoomType, and the next check turns that into DoNothing.
            RoomType? roomType = value as RoomType?;

            if (roomType == null)
                return Binding.DoNothing;

            if (m_resultType == ResultType.Image)
            {
                // Only Amp picks the amplifier image; every other enum value falls through to the
                // general workspace image.
                if (roomType.Value != RoomType.Amp)
                    return (ImagesLibrary.NewWorkspace);
                else
                    return (ImagesLibrary.NewWorkspaceAmpli);
            }
            else if (m_resultType == ResultType.Tooltip)
            {
                string key = roomType.Value == RoomType.Amp ? TextKeysWorkspace.AddAmpliRoom.Key : TextKeysWorkspace.AddSpeakerRoom.Key;
                // When the resource manager finds no string for the key in the current
                // localization culture, the raw key is returned, so the tooltip is never null.
                return (LocalizationTable.ResourceManager.GetString(key, LocalizationTable.Culture) ?? key);
            }

            // Reached only if m_resultType holds a value other than Image or Tooltip.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
