namespace DalroVio.Controls.Decorators
{
    /// <summary>
    /// Side a <see cref="Slide"/> decorator brings its child in from vertically.
    /// </summary>
    public enum VerticalSlideMode
    {
        None,
        Top,
        Bottom
    }
}
