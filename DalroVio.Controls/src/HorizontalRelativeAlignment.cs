namespace DalroVio.Controls
{
    /// <summary>
    /// Which side of a child <see cref="CoordinatedPositioningPanel"/> puts on its X coordinate.
    /// </summary>
    public enum HorizontalRelativeAlignment
    {
        Left,
        Center,
        Right
    }
}
