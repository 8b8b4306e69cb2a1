/*
 * Empty FlexaModelFamily subclass; QuattrocanaliBase.DeviceFamily returns a new one on each get.
 */
namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    public class QuattrocanaliModelFamily : FlexaModelFamily
    {
         
    }
}
