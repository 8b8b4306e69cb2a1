namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// What the spare button of a Loto amplifier does. The sources name no mode: None is the stored default of a model that sets none (name not from the sources).
    /// </summary>
    public enum SpareButtonModeEnum
    {
        None,
    }
}
