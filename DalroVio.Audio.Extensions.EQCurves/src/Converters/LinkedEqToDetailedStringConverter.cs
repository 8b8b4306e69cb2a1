using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Extensions.EQCurves.Converters
{
    /// <summary>
    /// Convertes a LinkedEq string (added to the EqCurve object) to a detailed string that contains information about the linked eq.
    /// </summary>
    public class LinkedEqToDetailedStringConverter : IValueConverter
    {
        /// <summary>
        /// The nested class delays creating the shared instance until Default is first used.
        /// </summary>
        private static class Instancer
        {
            internal static readonly LinkedEqToDetailedStringConverter _Instance = new LinkedEqToDetailedStringConverter();
        }

        public static LinkedEqToDetailedStringConverter Default
        {
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Null input and IDs without enough dot-separated parts give null, which becomes
            // DoNothing so the bound target keeps its current value.
            return GetDetailedString(value as String) ?? Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a formatted detailed information string to show a LinkedEq string.
        /// </summary>
        /// <param name="linkId">The string to show indetail.</param>
        /// <returns>A detailed string that can be shown.</returns>
        public static String GetDetailedString(String linkId)
        {
            if (linkId == null)
            {
                return null;
            }
            String[] splittedId = linkId.Split('.');
            // An ID that starts with '.' shows only the entity name. Example: ".ab" gives
            // "\nName-of-ab\n".
            if (splittedId[0] == String.Empty)
            {
                return String.Format("\n{0}\n", getEntityName(splittedId.Last()));
            }
            // Otherwise at least three parts are needed. "a.b.c" gives "\nName-of-c - a b\n", and
            // "a.b" gives null.
            if (splittedId.Length <= 2)
            {
                return null;
            }
            return String.Format("\n{0} - {1} {2}\n", getEntityName(splittedId.Last()), splittedId[0], splittedId[1]);
        }

        private static String getEntityName(String value)
        {
            // Falls back to the raw ID when no entity with that UniqueId exists.
            IEntity entity = IoC.Get<IAudioPluginHost>().AudioSystem.Entities.OfType<RemoteableEntity>().FirstOrDefault(x => x.UniqueId == value);
            return entity != null ? entity.Name : value;
        }
    }
}
