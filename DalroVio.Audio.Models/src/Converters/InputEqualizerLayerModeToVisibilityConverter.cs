/*
 * Maps a LayerMode to a Visibility so that layer controls appear only when the mode isn't Off. It
 * is one-way, and ConvertBack always throws.
 */
namespace DalroVio.Audio.Models.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using Audio.Common.Equalizers;

    [ValueConversion(typeof(LayerMode), typeof(Visibility))]
    public class InputEqualizerLayerModeToVisibilityConverter : IValueConverter
    {
        #region static instancer
        
        
        private static class Instancer
        {
            internal static readonly InputEqualizerLayerModeToVisibilityConverter _Instance = new InputEqualizerLayerModeToVisibilityConverter();
        } 
        public static InputEqualizerLayerModeToVisibilityConverter Default
        { get { return Instancer._Instance; } }

        #endregion

        /// <summary>
        /// The constructor is private, so Default is the only instance.
        /// </summary>
        private InputEqualizerLayerModeToVisibilityConverter()
        {
        }

        #region IValueWindowsConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any mode other than Off is Visible. Off gives Hidden rather than Collapsed, so the
            // element keeps its layout space. A value that isn't a LayerMode makes the cast throw.
            return ((LayerMode)value) != LayerMode.Off ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Visibility to LayerMode"); 
        }

        #endregion
    }
}
