namespace DalroVio.Controls.Decorators
{
    /// <summary>
    /// Direction a <see cref="Reveal"/> decorator uncovers its child vertically.
    /// </summary>
    public enum VerticalRevealMode
    {
        None,
        FromTopToBottom,
        FromBottomToTop,
        FromCenterToEdge
    }
}
