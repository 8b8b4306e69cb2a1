/*
 * Enumerates two data mining providers: ElasticSearch and ApplicationInsight.
 */
namespace DalroVio.DataMining
{
    public enum enDataMiningProvider
    {
        /// <summary>
        /// Value 0, so an unassigned field of this type means ElasticSearch.
        /// </summary>
        ElasticSearch,
        ApplicationInsight,
    }
}
