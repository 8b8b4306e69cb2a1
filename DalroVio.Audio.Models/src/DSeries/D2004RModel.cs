/*
 * Remoteable D model; BaseDRModel appends R to version 2004, giving name and id D2004R.
 */
namespace DalroVio.Audio.Models.DSeries {
    public class D2004RModel : BaseDRModel {
        #region Constants
        private const string D_SUBVERSION = "2004";
        #endregion


        #region Constructors*
        public D2004RModel()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
