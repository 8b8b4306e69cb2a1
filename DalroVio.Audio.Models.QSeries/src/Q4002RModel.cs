/*
 * Remote-capable Q model for the 4002 variant, passing "4002" to BaseQRModel.
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class Q4002RModel : BaseQRModel
    {
        private const string Q_SUBVERSION = "4002";

        public Q4002RModel()
            : base(Q_SUBVERSION)
        {
        }
    }
}
