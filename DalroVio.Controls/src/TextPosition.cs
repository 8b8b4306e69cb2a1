namespace DalroVio.Controls
{
    /// <summary>
    /// Where the text of a <see cref="HeaderTextBlock"/> stands against its header line.
    /// </summary>
    public enum TextPosition
    {
        Top,
        Bottom
    }
}
