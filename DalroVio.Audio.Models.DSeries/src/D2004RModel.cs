namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D2004R of the D-Series remoteable device family
    /// </summary>
    public class D2004RModel : BaseDRModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "2004";

        /// <inheritdoc/>
        public D2004RModel() : base(D_SUBVERSION)
        {
        }
    }
}
