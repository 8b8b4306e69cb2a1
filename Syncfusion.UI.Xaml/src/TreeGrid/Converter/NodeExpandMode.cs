namespace Syncfusion.UI.Xaml.TreeGrid.Converter
{
    /// <summary>
    /// How the outline groups of exported child rows are left in the sheet.
    /// </summary>
    public enum NodeExpandMode
    {
        /// <summary>
        /// Each group is open or collapsed as its node is in the grid.
        /// </summary>
        Default,

        /// <summary>
        /// Every group is left open.
        /// </summary>
        ExpandAll,

        /// <summary>
        /// Every group is collapsed.
        /// </summary>
        CollapseAll
    }
}
