namespace Syncfusion.UI.Xaml.Grid.Converter
{
    using System.Globalization;
    using Syncfusion.UI.Xaml.TreeGrid;

    /// <summary>
    /// Turns a column's display format into an Excel number format code.
    /// </summary>
    public static class GridFormatConversionHelper
    {
        /// <summary>
        /// Numbers get grouped thousands and the column's decimals ("#,##0.00"), currency the same after
        /// its quoted symbol, percentages "0.00%", dates the column pattern or the culture's short date,
        /// masked text "@"; any other column "General".
        /// </summary>
        public static string ConvertNumberFormatToExcel(TreeGridColumn column)
        {
            var numericColumn = column as TreeGridNumericColumn;
            if (numericColumn != null)
                return "#,##0" + Decimals(numericColumn.NumberDecimalDigits);

            var currencyColumn = column as TreeGridCurrencyColumn;
            if (currencyColumn != null)
                return "\"" + currencyColumn.CurrencySymbol + "\"#,##0" + Decimals(currencyColumn.CurrencyDecimalDigits);

            var percentColumn = column as TreeGridPercentColumn;
            if (percentColumn != null)
                return "0" + Decimals(percentColumn.PercentDecimalDigits) + "%";

            var dateTimeColumn = column as TreeGridDateTimeColumn;
            if (dateTimeColumn != null)
                return dateTimeColumn.CustomPattern ?? CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

            if (column is TreeGridMaskColumn)
                return "@";

            return "General";
        }

        private static string Decimals(int digits)
        {
            return digits > 0 ? "." + new string('0', digits) : string.Empty;
        }
    }
}
