using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class SpeakerTypeFilterMultiConverter : IMultiValueConverter
    {
        #region Singleton

        public static SpeakerTypeFilterMultiConverter Default => Instancer._Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeakerTypeFilterMultiConverter"/> class. 
        /// This constructor is private because this class implements a Singleton pattern.
        /// </summary>
        private SpeakerTypeFilterMultiConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly SpeakerTypeFilterMultiConverter _Instance
                = new SpeakerTypeFilterMultiConverter();
        }

        #endregion

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null values array throws here rather than returning DoNothing.
            if (values.Length != 2)
                return Binding.DoNothing;

            // Items that are not SpeakerModelType are silently dropped by OfType.
            var modelTypesArray = values[0] as IEnumerable;
            if (modelTypesArray == null)
                return Binding.DoNothing;

            var model = values[1] as IEntityModel;
            if (model == null)
                return Binding.DoNothing;

            // Covert list into generic type for modifying
            var modelTypes = modelTypesArray.OfType<SpeakerModelType>().ToList();

            // If the model is not supporting Harmonic, remove the mover type
            if (!(model is ISupportHarmonics))
                modelTypes.Remove(SpeakerModelType.Mover);

            // A new list is returned each time, so the bound source collection is never modified.
            return modelTypes;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
