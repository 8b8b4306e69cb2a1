/*
 * Decides whether a dual raised-cosine shelf pivot handle is shown. It asks
 * DualRaisedCosineShelf.IsPivotTypeSupported with the shelf fixed by the subclass, the bound shelf
 * type and the PivotType parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Equalizers.Filters.Helpers;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public abstract class BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter : IValueConverter
    {
        private readonly DualRaisedCosineShelfIdentifier m_Shelf;

        protected BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter(DualRaisedCosineShelfIdentifier shelf)
        {
            m_Shelf = shelf;
        }


        /// <summary>
        /// Both value and parameter are unboxed directly, so null or other types throw. An
        /// unsupported pivot becomes Hidden, which keeps its layout space, unlike Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = (DualRaisedCosineShelfType)value;
            var pivot = (PivotType)parameter;

            return DualRaisedCosineShelf.IsPivotTypeSupported(m_Shelf, type, pivot) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
