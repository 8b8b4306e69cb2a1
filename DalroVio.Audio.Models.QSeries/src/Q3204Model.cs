/*
 * Q model for the 3204 variant, passing "3204" to BaseQModel.
 */
namespace DalroVio.Audio.Models.QSeries
{
    public class Q3204Model : BaseQModel
    {
        private const string Q_SUBVERSION = "3204";

        public Q3204Model()
            : base(Q_SUBVERSION)
        {
        }
    }
}
