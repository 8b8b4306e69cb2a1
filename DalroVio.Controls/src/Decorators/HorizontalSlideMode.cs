namespace DalroVio.Controls.Decorators
{
    /// <summary>
    /// Side a <see cref="Slide"/> decorator brings its child in from horizontally.
    /// </summary>
    public enum HorizontalSlideMode
    {
        None,
        Left,
        Right
    }
}
