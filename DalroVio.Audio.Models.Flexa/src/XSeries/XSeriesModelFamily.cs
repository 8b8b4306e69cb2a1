/*
 * Adds no members; it is used only as the family type of X-series models.
 */
using DalroVio.Graphics;
using DalroVio.Network;


namespace DalroVio.Audio.Models.Flexa.XSeries
{
    public class XSeriesModelFamily : FlexaModelFamily
    {
        
    }
}
