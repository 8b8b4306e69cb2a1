// Stand-in for Syncfusion.Data.FilterBehavior: whether a filter predicate compares values as text or as their typed
// (numeric) values.
namespace Syncfusion.Data
{
    public enum FilterBehavior
    {
        StringTyped,
        StronglyTyped
    }
}
