using DalroVio.MVVM;
using System;
using System.Globalization;
using System.Windows.Data;
using FlexaEntity = DalroVio.Audio.Models.Flexa.Flexa;
using FlexaScreenViewModel = DalroVio.Audio.Models.Flexa.FlexaViewModel;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    /// <summary>
    /// Turns a Flexa entity (any family's) into the view model of its screen, the data context of
    /// <see cref="FlexaView"/> in the details template; the view model comes from the view model
    /// cache, so each entity keeps one screen view model. Any other value gives Binding.DoNothing.
    /// </summary>
    public class FlexaToViewModelConverter : IValueConverter
    {
        public static FlexaToViewModelConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly FlexaToViewModelConverter _Instance = new FlexaToViewModelConverter();
        }

        private FlexaToViewModelConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is FlexaEntity flexa)
                return ViewModelManager.GetViewModel<FlexaScreenViewModel>(flexa);
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
