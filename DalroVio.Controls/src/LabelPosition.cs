namespace DalroVio.Controls
{
    /// <summary>
    /// Vertical placement of a <see cref="RulerBar"/> label against its tick: centred on it, below it or above it.
    /// </summary>
    public enum LabelPosition
    {
        Align = 0,
        Subscript,
        Superscript
    }
}
