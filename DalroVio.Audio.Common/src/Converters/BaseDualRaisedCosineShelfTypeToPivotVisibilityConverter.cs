/*
 * One-way converter that shows or hides a pivot control. The result depends on whether the shelf
 * fixed at construction supports the pivot type in the parameter for the bound shelf type.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using PivotType = DalroVio.Audio.Common.Filters.Enums.PivotType;

namespace DalroVio.Audio.Common.Converters
{
    public abstract class BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter : IValueConverter
    {
        private readonly DualRaisedCosineShelfIdentifier m_Shelf;

        protected BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter(DualRaisedCosineShelfIdentifier shelf)
        {
            m_Shelf = shelf;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both casts unbox directly, so a null or differently typed value or
            // ConverterParameter throws instead of returning a fallback.
            DualRaisedCosineShelfType shelfType = (DualRaisedCosineShelfType) value;
            var pivotType = (PivotType) parameter;
            // Hidden rather than Collapsed keeps the control's layout space while it is not shown.
            return DualRaisedCosineShelf.IsPivotTypeSupported(m_Shelf, shelfType, pivotType) ? Visibility.Visible : Visibility.Hidden;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
