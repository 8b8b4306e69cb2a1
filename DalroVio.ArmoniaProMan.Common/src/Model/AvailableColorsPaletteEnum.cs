namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// The colour palette a Loto model offers for its LEDs. The sources name no palette: None is the stored default of a model that sets none (name not from the sources).
    /// </summary>
    public enum AvailableColorsPaletteEnum
    {
        None,
    }
}
