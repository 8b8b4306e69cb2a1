namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Mode of a Loto output way. The sources name no mode, so no member is written.
    /// </summary>
    public enum WayMode
    {
    }
}
