// Stand-in for Syncfusion.UI.Xaml.Grid.FilterRowPosition: where a grid shows its filter row (None: no filter row).
namespace Syncfusion.UI.Xaml.Grid
{
    public enum FilterRowPosition
    {
        None,
        FixedTop
    }
}
