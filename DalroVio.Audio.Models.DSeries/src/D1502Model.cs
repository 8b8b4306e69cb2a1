namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D1502 of the D-Series not remoteable device family
    /// </summary>
    public class D1502Model : BaseDModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "1502";

        /// <inheritdoc/>
        public D1502Model() : base(D_SUBVERSION)
        {
        }
    }
}
