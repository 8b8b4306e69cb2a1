using DalroVio.Audio.Models.Ipal.IPAL;
using DalroVio.MVVM;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Ipal.UI.Converters
{
   /// <summary>
   /// Turns an IPAL (or M-Drive) entity into its exported panel view model, the data context of
   /// <see cref="Views.IPALView"/> in the details templates. Any other value gives Binding.DoNothing.
   /// </summary>
   public class IPALToViewModelConverter : IValueConverter
   {
      #region Singleton instance
      public static IPALToViewModelConverter Default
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
         if (value is IPAL.IPAL ipal)
         {
            return ipal.GetViewModel<IPALViewModel>();
         }
         return Binding.DoNothing;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }

      #endregion

      #region Instancer
      private static class Instancer
      {
         internal static readonly IPALToViewModelConverter _Instance = new IPALToViewModelConverter();
      }
      #endregion
   }
}
