/*
 * Remoteable D model; BaseDRModel appends R to version 1502, giving name and id D1502R.
 */
namespace DalroVio.Audio.Models.DSeries {
    public class D1502RModel : BaseDRModel {
        #region Constants
        private const string D_SUBVERSION = "1502";
        #endregion


        #region Constructors*
        public D1502RModel()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
