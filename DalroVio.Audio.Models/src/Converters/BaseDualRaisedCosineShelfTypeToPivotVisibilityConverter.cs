/*
 * Shows a pivot handle only when DualRaisedCosineShelf.IsPivotTypeSupported accepts three inputs:
 * the shelf given at construction, the bound shelf type and the PivotType converter parameter.
 */
namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Windows;
	using System.Windows.Data;

	using DalroVio.Audio.Common;
	using DalroVio.Audio.Common.Filters;
	using DalroVio.Audio.Common.KDSP;

	using Object = System.Object;

	public class BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter : IValueConverter
	{
		private readonly DualRaisedCosineShelfIdentifier m_Shelf;

		public BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter(DualRaisedCosineShelfIdentifier shelf)
		{
			m_Shelf = shelf;
		}

		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var type = (DualRaisedCosineShelfType)value;
			var pivot = (PivotType)parameter;

			// Hidden rather than Collapsed keeps the handle's layout space when it is unsupported.
			return DualRaisedCosineShelf.IsPivotTypeSupported(m_Shelf, type, pivot) ? Visibility.Visible : Visibility.Hidden;
		}

		/// <summary>
		/// One-way only, because visibility cannot be turned back into a shelf type.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
