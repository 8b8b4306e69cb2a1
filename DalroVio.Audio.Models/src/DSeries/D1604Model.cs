/*
 * Non-remoteable D model whose version 1604 gives the name and unique id D1604.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.DSeries {
    public class D1604Model : BaseDModel {
        #region Constants
        private const string D_SUBVERSION = "1604";
        #endregion


        #region Constructors*
        public D1604Model()
            : base(D_SUBVERSION) {}
        #endregion
    }
}
