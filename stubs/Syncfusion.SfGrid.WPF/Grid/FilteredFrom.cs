// Stand-in for Syncfusion.UI.Xaml.Grid.FilteredFrom: which part of the grid set a column's filter predicates.
namespace Syncfusion.UI.Xaml.Grid
{
    public enum FilteredFrom
    {
        None,
        FilterRow
    }
}
