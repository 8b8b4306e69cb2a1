/*
 * Remote-capable Q model for the 3204 variant, passing "3204" to BaseQRModel.
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class Q3204RModel : BaseQRModel
    {
        private const string Q_SUBVERSION = "3204";

        public Q3204RModel()
            : base(Q_SUBVERSION)
        {
        }
    }
}
