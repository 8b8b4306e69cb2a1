// Stand-in for Syncfusion.Data.PredicateType: how a filter predicate joins the others of its column.
namespace Syncfusion.Data
{
    public enum PredicateType
    {
        AndAlso,
        OrElse
    }
}
