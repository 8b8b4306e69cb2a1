/*
 * Filters a set of speaker model types for one device model in a WPF multi-binding. The first
 * value supplies the candidate types and the second the device. The result is always a fresh list,
 * so the bound source is never changed. When either input is missing or of the wrong kind,
 * Binding.DoNothing leaves the target's current value in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class SpeakerTypeFilterMultiConverter : IMultiValueConverter
    {
        #region Properties

        /// <summary>
        /// Shared instance used from XAML; the private constructor keeps it the only one.
        /// </summary>
        public static SpeakerTypeFilterMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Constructors

        private SpeakerTypeFilterMultiConverter()
        {
        }

        #endregion
        
        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(values.Length != 2)
            {
                return Binding.DoNothing;
            }
            IEnumerable modelTypes = values[0] as IEnumerable;
            if(modelTypes == null)
            {
                return Binding.DoNothing;
            }
            IEntityModel deviceModel = values[1] as IEntityModel;
            if(deviceModel == null)
            {
                return Binding.DoNothing;
            }
            // Items that are not SpeakerModelType are dropped here. For a device without
            // ISupportHarmonics, HARMONICS is then removed, so HARMONICS plus two other types
            // leaves just those two.
            List<SpeakerModelType> result = modelTypes.OfType<SpeakerModelType>().ToList();
            if(!(deviceModel is ISupportHarmonics))
            {
                result.Remove(SpeakerModelType.HARMONICS);
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way; the bound sources cannot be rebuilt from the filtered
            // list.
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
        #endregion

        #region Instancer

        private static class Instancer
        {
            internal static readonly SpeakerTypeFilterMultiConverter _Instance = new SpeakerTypeFilterMultiConverter();
        }
        #endregion
    }
}
