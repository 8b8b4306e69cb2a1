/*
 * Non-remoteable D model whose version 2002 gives the name and unique id D2002, created with
 * NotRemoteableDAmplifier entities.
 */
using DalroVio.Audio.Models.DSeries;
using DalroVio.Entities;


namespace DalroVio.Audio.Models.DSeries {
    public class D2002Model : BaseDModel {
        #region Constants
        private const string D_SUBVERSION = "2002";
        #endregion


        #region Constructors*
        public D2002Model()
            : base(D_SUBVERSION) {
        }
        #endregion
    }
}
