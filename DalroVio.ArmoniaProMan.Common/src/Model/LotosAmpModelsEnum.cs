namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// An amplifier model a Loto output configuration is written for. The sources name no model, so no member is written.
    /// </summary>
    public enum LotosAmpModelsEnum
    {
    }
}
