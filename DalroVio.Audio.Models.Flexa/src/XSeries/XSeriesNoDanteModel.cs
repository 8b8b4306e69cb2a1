/*
 * Covers X-series models without Dante, adding " Eth" to Name and keeping ShortName unchanged.
 */
namespace DalroVio.Audio.Models.Flexa.XSeries
{
    public abstract class XSeriesNoDanteModel : XSeriesBaseModel
    {
        /// <summary>
        /// For a 4-channel model, Name becomes "X4 Eth".
        /// </summary>
        public override string Name { get{ return base.Name + " Eth"; }}

        internal XSeriesNoDanteModel(string version)
            : base(version)
        {
        }
    }
}
