/*
 * Non-remoteable D model whose version 1502 gives the name and unique id D1502.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.DSeries {
    public class D1502Model : BaseDModel {
        #region Constants
        private const string D_SUBVERSION = "1502";
        #endregion


        #region Constructors*
        public D1502Model()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
