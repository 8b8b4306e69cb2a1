namespace DalroVio.Controls.Decorators
{
    /// <summary>
    /// Direction in which dragging the Knob changes its value: up for Vertical, right for Horizontal.
    /// </summary>
    public enum SliderMode
    {
        Vertical,
        Horizontal
    }
}
