namespace DalroVio.Audio.Models.Flexa.XSeries
{
    /// <summary>
    /// A Garsalin device class based on X Series.
    /// </summary>
    public abstract class XSeriesNoDanteModel : XSeriesBaseModel
    {
        #region Public
        #region Fields
        /// <summary>
        /// Only Name is suffixed. ShortName stays as plain "X4" or "X8", unlike the Dante models,
        /// which append "D".
        /// </summary>
        public override string Name => base.Name + " Eth";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="XSeriesNoDanteModel" /> class.
        /// </summary>
        internal XSeriesNoDanteModel(string version) : base(version) { }
        #endregion
        #endregion
    }
}
