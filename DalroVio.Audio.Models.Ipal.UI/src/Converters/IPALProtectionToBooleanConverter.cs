/*
 * Turns a ProtectionType binding value into a boolean that is true only when it equals the
 * ProtectionType given as the converter parameter. One shared instance is exposed through Default,
 * and converting back is refused.
 */
using DalroVio.Audio.Models.Ipal.IPAL;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Ipal.UI.Converters
{
   public class IPALProtectionToBooleanConverter : IValueConverter
   {
      #region Singleton instance
      public static IPALProtectionToBooleanConverter Default
      {
         get
         {
            return Instancer._Instance;
         }
      }
      #endregion

      #region IValueConverter Members

      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if (value is ProtectionType && parameter is ProtectionType)
         {
            return value.Equals(parameter); 
         }

         // Binding.DoNothing leaves the target unchanged when either the value or the parameter is
         // not a ProtectionType, for example when the value is null or no parameter is given.
         return Binding.DoNothing; 
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }

      #endregion

      #region Singleton
      /// <summary>
      /// Holds the single instance that Default returns.
      /// </summary>
      private static class Instancer
      {
         internal static readonly IPALProtectionToBooleanConverter _Instance = new IPALProtectionToBooleanConverter();
      }
      #endregion
   }
}
