namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D3002R of the D-Series remoteable device family
    /// </summary>
    public class D3002RModel : BaseDRModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "3002";

        /// <inheritdoc/>
        public D3002RModel() : base(D_SUBVERSION)
        {
        }
    }
}
