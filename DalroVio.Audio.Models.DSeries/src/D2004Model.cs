namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D2004 of the D-Series not remoteable device family
    /// </summary>
    public class D2004Model : BaseDModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "2004";

        /// <inheritdoc/>
        public D2004Model() : base(D_SUBVERSION)
        {
        }
    }
}
