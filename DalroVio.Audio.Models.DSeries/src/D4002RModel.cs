namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D4002R of the D-Series remoteable device family
    /// </summary>
    public class D4002RModel : BaseDRModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "4002";

        /// <inheritdoc/>
        public D4002RModel() : base(D_SUBVERSION)
        {
        }
    }
}
