/*
 * Contract exposing a data-mining on/off switch and the tracked information.
 */
namespace DalroVio.DataMining.Interfaces
{
    public interface ISupportDataMining
    {
        bool IsDataMinerEnabled { get; set; }
        TrackedInformations TrackedInfos { get; }

    }
}
