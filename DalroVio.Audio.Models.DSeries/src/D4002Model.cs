namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D4002 of the D-Series not remoteable device family
    /// </summary>
    public class D4002Model : BaseDModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "4002";

        /// <inheritdoc/>
        public D4002Model() : base(D_SUBVERSION)
        {
        }
    }
}
