/*
 * Remoteable D model; BaseDRModel appends R to version 4002, giving name and id D4002R.
 */
namespace DalroVio.Audio.Models.DSeries {
    public class D4002RModel : BaseDRModel {
        #region Constants
        private const string D_SUBVERSION = "4002";
        #endregion


        #region Constructors*
        public D4002RModel()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
