// Stand-in for Syncfusion.Data.FilterType: how a filter predicate compares a record's value with its FilterValue.
namespace Syncfusion.Data
{
    public enum FilterType
    {
        Equals,
        StartsWith,
        NotEquals,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Contains
    }
}
