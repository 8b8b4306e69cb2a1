// Stand-in for Syncfusion.Data.FilterPredicate: one condition a column's value must meet for a record to show.
using System;
using System.Globalization;

namespace Syncfusion.Data
{
    public class FilterPredicate
    {
        public FilterType FilterType { get; set; }

        public object FilterValue { get; set; }

        /// <summary>
        /// True when the value meets the condition: Equals compares as text, StartsWith is a
        /// case-insensitive prefix match; a null or empty filter value accepts every record.
        /// </summary>
        public bool Matches(object value)
        {
            string filter = Convert.ToString(FilterValue, CultureInfo.CurrentCulture);
            if (string.IsNullOrEmpty(filter))
                return true;
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            return FilterType == FilterType.StartsWith
                ? text.StartsWith(filter, StringComparison.CurrentCultureIgnoreCase)
                : string.Equals(text, filter, StringComparison.CurrentCulture);
        }
    }
}
