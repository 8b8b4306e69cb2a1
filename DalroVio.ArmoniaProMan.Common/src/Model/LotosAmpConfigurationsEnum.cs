namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// A configuration of a Loto amplifier model. The sources name no configuration, so no member is written.
    /// </summary>
    public enum LotosAmpConfigurationsEnum
    {
    }
}
