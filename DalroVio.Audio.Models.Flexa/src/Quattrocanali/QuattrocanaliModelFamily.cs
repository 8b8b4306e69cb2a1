/*
 * Empty subclass of FlexaModelFamily that gives Quattrocanali models their own family type.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa.Quattrocanali
{
    public class QuattrocanaliModelFamily : FlexaModelFamily
    {
    }
}
