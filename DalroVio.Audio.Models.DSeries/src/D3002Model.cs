namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D3002 of the D-Series not remoteable device family
    /// </summary>
    public class D3002Model : BaseDModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "3002";

        /// <inheritdoc/>
        public D3002Model() : base(D_SUBVERSION)
        {
        }
    }
}
