/*
 * Declares the Ottocanali device family, adding nothing to FlexaModelFamily.
 */
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Ottocanali
{
	public class OttocanaliModelFamily : FlexaModelFamily
    {
    }
}
