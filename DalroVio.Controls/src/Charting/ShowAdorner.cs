namespace DalroVio.Controls.Charting
{
    /// <summary>
    /// When a <see cref="PlotBoxItem"/> shows the adorner of its plot.
    /// </summary>
    public enum ShowAdorner
    {
        Never,
        Selected,
        Always
    }
}
