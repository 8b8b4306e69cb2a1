/*
 * Returns true only when the bound value is an IComponentContainer whose RemoteableEntity model
 * implements ISupportToneGeneration, and false in every other case, for use as an enable state.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ModelToToneGeneratorEnableConverter : IValueConverter
    {
        #region Instance

        public static ModelToToneGeneratorEnableConverter Default { get { return Instancer._Instance; } }
        private ModelToToneGeneratorEnableConverter()
        {
        }
        #endregion Instance
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is IComponentContainer)
            {
                try
                {
                    // A container that is not a RemoteableEntity makes this cast throw; the empty
                    // catch turns that into false.
                    if (((RemoteableEntity)value).Model is ISupportToneGeneration)
                        return true;
                }
                catch { }
            }
            // Null values, non-containers, models without tone generation and caught cast failures
            // all give false.
            return false;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members

        #region Instancer

        private static class Instancer
        {
            internal static readonly ModelToToneGeneratorEnableConverter _Instance = new ModelToToneGeneratorEnableConverter();
        }

        #endregion Instancer
    }
}
