// Stand-in for Xceed.Wpf.DataGrid.AutoFilterMode: how the filter values of several columns combine.
namespace Xceed.Wpf.DataGrid
{
    public enum AutoFilterMode
    {
        None,
        And,
        Or
    }
}
