namespace DalroVio.Entities.Enums
{
    /// <summary>
    /// Shape of a note drawn on the workspace.
    /// </summary>
    public enum ShapeType
    {
        Rectangle,
        Ellipse,
        Triangle,
        Line,
        Arrow,
        Bubble
    }
}
