namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// A value Armonia overrides on a Loto output. The sources name no override, so no member is written.
    /// </summary>
    public enum ArmoniaOverrideLotoEnum
    {
    }
}
