namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Model class for the D2002R remoteable model of the D-Series device family
    /// </summary>
    public class D2002RModel : BaseDRModel
    {
        /// <summary>
        /// The base constructor appends "R", so this model's name is "D2002R".
        /// </summary>
        private const string D_SUBVERSION = "2002";

        public D2002RModel() : base(D_SUBVERSION)
        {
        }
    }
}
