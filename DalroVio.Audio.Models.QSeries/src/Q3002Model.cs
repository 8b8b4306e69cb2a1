/*
 * Q model for the 3002 variant, passing "3002" to BaseQModel.
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class Q3002Model : BaseQModel
    {
        private const string Q_SUBVERSION = "3002";

        public Q3002Model()
            : base(Q_SUBVERSION)
        {
        }
    }
}
