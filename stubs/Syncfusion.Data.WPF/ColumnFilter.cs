// Stand-in for Syncfusion.Data.ColumnFilter: how a filter predicate joins the filters of the other columns.
namespace Syncfusion.Data
{
    public enum ColumnFilter
    {
        And,
        Value
    }
}
