namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the D1604R model of the D-Series remoteable device family
    /// </summary>
    public class D1604RModel : BaseDRModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "1604";

        /// <inheritdoc/>
        public D1604RModel() : base(D_SUBVERSION)
        {
        }
    }
}
