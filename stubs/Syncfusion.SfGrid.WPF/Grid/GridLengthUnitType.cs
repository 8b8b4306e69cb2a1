// Stand-in for Syncfusion.UI.Xaml.Grid.GridLengthUnitType: how the data grid sizes its columns.
namespace Syncfusion.UI.Xaml.Grid
{
    public enum GridLengthUnitType
    {
        /// <summary>Each column keeps its own width.</summary>
        None,
        /// <summary>The columns share the grid's width.</summary>
        Star
    }
}
