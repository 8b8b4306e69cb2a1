/*
 * Remote-capable Q model for the 3002 variant, passing "3002" to BaseQRModel.
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class Q3002RModel : BaseQRModel
    {
        private const string Q_SUBVERSION = "3002";

        public Q3002RModel()
            : base(Q_SUBVERSION)
        {
        }
    }
}
