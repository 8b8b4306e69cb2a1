namespace CloudMonitorGateway.Managers
{
    // The strategies are read by AppSettings; they stand in their own part of the class so the
    // settings build without the collectors.
    public partial class EntityCollectorsManager
    {
        public enum PollStrategy
        {
            Default,
            PerEntity
        }
 
        public enum ZmqPubEventStrategy
        {
            Default,
            IgnoreWhileNotPolling,
            OpenCloseWhilePolling
        }
    }
}
