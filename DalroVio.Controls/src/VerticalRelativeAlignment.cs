namespace DalroVio.Controls
{
    /// <summary>
    /// Which side of a child <see cref="CoordinatedPositioningPanel"/> puts on its Y coordinate.
    /// </summary>
    public enum VerticalRelativeAlignment
    {
        Top,
        Center,
        Bottom
    }
}
