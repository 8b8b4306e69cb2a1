namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// How the ways of a Loto output are configured. The sources name no configuration, so no member is written.
    /// </summary>
    public enum WayConfiguration
    {
    }
}
