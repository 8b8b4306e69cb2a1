/*
 * Declares the X Series family type as an empty subclass of FlexaModelFamily.
 */
namespace DalroVio.Audio.Models.Flexa.XSeries
{
    public class XSeriesModelFamily : FlexaModelFamily { }
}
