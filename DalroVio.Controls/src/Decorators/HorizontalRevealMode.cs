namespace DalroVio.Controls.Decorators
{
    /// <summary>
    /// Direction a <see cref="Reveal"/> decorator uncovers its child horizontally.
    /// </summary>
    public enum HorizontalRevealMode
    {
        None,
        FromLeftToRight,
        FromRightToLeft,
        FromCenterToEdge
    }
}
