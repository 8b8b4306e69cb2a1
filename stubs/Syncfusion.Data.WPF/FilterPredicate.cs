// Stand-in for Syncfusion.Data.FilterPredicate: one condition a column's value must meet for a record to show.
using System;
using System.Globalization;

namespace Syncfusion.Data
{
    public class FilterPredicate
    {
        public FilterType FilterType { get; set; }

        public object FilterValue { get; set; }

        public FilterBehavior FilterBehavior { get; set; }

        public bool IsCaseSensitive { get; set; } = true;

        public PredicateType PredicateType { get; set; }

        /// <summary>
        /// How the predicate joins the filters of the other columns (a record shows only when it meets every column's filter).
        /// </summary>
        public ColumnFilter FilterMode { get; set; }

        /// <summary>
        /// True when the value meets the condition: Equals and NotEquals compare as text (or as numbers when
        /// strongly typed and both sides are numbers), StartsWith is a case-insensitive prefix match, Contains a
        /// substring match, the other conditions compare numbers; a null or empty filter value accepts every record.
        /// </summary>
        public bool Matches(object value)
        {
            string filter = Convert.ToString(FilterValue, CultureInfo.CurrentCulture);
            if (string.IsNullOrEmpty(filter))
                return true;
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            StringComparison comparison = IsCaseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
            double number = 0, filterNumber = 0;
            bool numeric = FilterBehavior == FilterBehavior.StronglyTyped
                && double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out number)
                && double.TryParse(Convert.ToString(FilterValue, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out filterNumber);
            switch (FilterType)
            {
                case FilterType.StartsWith:
                    return text.StartsWith(filter, StringComparison.CurrentCultureIgnoreCase);
                case FilterType.Contains:
                    return text.IndexOf(filter, comparison) >= 0;
                case FilterType.NotEquals:
                    return numeric ? number != filterNumber : !string.Equals(text, filter, comparison);
                case FilterType.GreaterThan:
                    return numeric && number > filterNumber;
                case FilterType.GreaterThanOrEqual:
                    return numeric && number >= filterNumber;
                case FilterType.LessThan:
                    return numeric && number < filterNumber;
                case FilterType.LessThanOrEqual:
                    return numeric && number <= filterNumber;
                default:
                    return numeric ? number == filterNumber : string.Equals(text, filter, comparison);
            }
        }
    }
}
