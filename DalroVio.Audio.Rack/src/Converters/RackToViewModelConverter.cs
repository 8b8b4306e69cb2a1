using DalroVio.MVVM;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Rack.Converters
{
    /// <summary>
    /// Turns a rack entity into its exported view model, the data context of
    /// <see cref="BaseRackView"/> in the details template. Any other value gives Binding.DoNothing.
    /// </summary>
    public class RackToViewModelConverter : IValueConverter
    {
        #region Singleton instance
        public static RackToViewModelConverter Default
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
            if (value is BaseRack rack)
            {
                return rack.GetViewModel<BaseRackViewModel>();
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
            internal static readonly RackToViewModelConverter _Instance = new RackToViewModelConverter();
        }
        #endregion
    }
}
