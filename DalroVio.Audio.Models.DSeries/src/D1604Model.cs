namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D1604 of the D-Series not remoteable device family
    /// </summary>
    public class D1604Model : BaseDModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "1604";

        /// <inheritdoc/>
        public D1604Model() : base(D_SUBVERSION)
        {
        }
    }
}
