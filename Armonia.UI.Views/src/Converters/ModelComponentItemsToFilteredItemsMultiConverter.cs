using Armonia.UI.OfflineObjectsFinder;
using DalroVio.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// This converter will aggregate data from a list of objects between one property
    /// input is the list and the property name
    /// output will be the extracted list
    /// </summary>
    public class ModelComponentItemsToFilteredItemsMultiConverter : IMultiValueConverter
    {
        #region Class members and Properties

        /// <summary>
        /// Converter instance implemented as a static singleton.
        /// </summary>
        public static ModelComponentItemsToFilteredItemsMultiConverter Default { get { return Instancer._Instance; } }

        #endregion Class members and Properties

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        private ModelComponentItemsToFilteredItemsMultiConverter() : base()
        {
        }

        #endregion Constructors

        #region IMultiValueConverter

        // Converts to the Item input to the output where they Aggregated.
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Two values are required even though only the first is read; the second takes part
            // only as a binding source.
            if (values == null || values.Length != 2)
                return Binding.DoNothing;

            // Anything other than a sequence of IModelComponent, including null, leaves the target
            // unchanged.
            if (!(values[0] is IEnumerable<IModelComponent> items))
                return Binding.DoNothing;

            // The result is a lazy query, so HiddenByFilter is read each time the view enumerates
            // it, not once at conversion.
            return items.Where(item => !item.HiddenByFilter);
        }
        /// not implemented
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region Instancer

        /// <summary>
        /// This class provides a lazy-loaded singleton holder for this class.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Singleton implementation instance.
            /// </summary>
            internal static readonly ModelComponentItemsToFilteredItemsMultiConverter _Instance = new ModelComponentItemsToFilteredItemsMultiConverter();
        }

        #endregion Instancer
    }
}
