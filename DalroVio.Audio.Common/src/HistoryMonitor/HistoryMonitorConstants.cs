/*
 * Shared history-monitor settings: a history size of 600 and a 1000 ms refresh interval.
 */
namespace DalroVio.Audio.Common.HistoryMonitor
{
    public static class HistoryMonitorConstants
    {
        public const double HISTORY_SIZE = 600;
        public const int REFRESH_INTERVAL_MILLISEC = 1000;
    }
}
