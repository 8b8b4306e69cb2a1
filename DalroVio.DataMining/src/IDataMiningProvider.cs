/*
 * Contract for a back end that sends collected tracked information.
 */
using DalroVio.DataMining.DataModels;

namespace DalroVio.DataMining
{
    public interface IDataMiningProvider
    {
        void SendMinedData(TrackedInformations informations);
    }
}
