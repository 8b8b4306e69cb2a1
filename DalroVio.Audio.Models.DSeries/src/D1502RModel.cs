namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the D1502R model of the D-Series remoteable device family
    /// </summary>
    public class D1502RModel : BaseDRModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "1502";

        /// <inheritdoc/>
        public D1502RModel() : base(D_SUBVERSION)
        {
        }
    }
}
