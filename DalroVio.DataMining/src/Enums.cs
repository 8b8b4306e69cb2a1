/*
 * Lists data-mining back ends, and event identifiers numbered upward from Undefined as zero.
 */
namespace DalroVio.DataMining
{
    public enum DataMiningProvider
    {
        ElasticSearch,
        ApplicationInsight
    }

    public enum EventsIds
    {
        Undefined = 0,
        LowLoadProtection,
        Overheating,
        FirmwareUpdateCompleted,
        NewsFeedOpened,
    }
}
