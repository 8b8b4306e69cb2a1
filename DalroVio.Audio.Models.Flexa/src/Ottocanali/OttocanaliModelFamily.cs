using DalroVio.Audio.Models.Flexa;

namespace DalroVio.Audio.Models.Flexa.Ottocanali
{
    /// <summary>
    /// represents the Ottocanali model family.
    /// </summary>
    public class OttocanaliModelFamily : FlexaModelFamily
    {
    }
}
