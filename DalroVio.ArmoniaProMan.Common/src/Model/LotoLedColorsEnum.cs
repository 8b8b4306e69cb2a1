namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Colour of a Loto amplifier's LEDs (bank and external LEDs). Only Off is named by the sources.
    /// </summary>
    public enum LotoLedColorsEnum
    {
        Off,
    }
}
