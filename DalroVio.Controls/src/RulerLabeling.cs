namespace DalroVio.Controls
{
    /// <summary>
    /// Which ticks of a <see cref="RulerBar"/> get a label.
    /// </summary>
    public enum RulerLabeling
    {
        None,
        Major,
        Minor,
        Both
    }
}
