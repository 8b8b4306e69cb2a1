namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the model D2002 of the D-Series not remoteable device family
    /// </summary>
    public class D2002Model : BaseDModel
    {
        /// <summary>
        /// The device subversion number
        /// </summary>
        private const string D_SUBVERSION = "2002";

        /// <inheritdoc/>
        public D2002Model() : base(D_SUBVERSION)
        {
        }
    }
}
