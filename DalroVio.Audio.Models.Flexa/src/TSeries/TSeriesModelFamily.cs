using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Xml;
using DalroVio.Audio.Models.Flexa;
using DalroVio.Network;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    /// <summary>
    /// This is the model family implementation for the T-Series.
    /// </summary>
    public class TSeriesModelFamily : FlexaModelFamily
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public TSeriesModelFamily()
            : base()
        {
        }
    }
}
