/*
 * A 600-sample history window, stored as a double, and a 1000 ms refresh, giving ten minutes at
 * one tick per refresh.
 */
namespace DalroVio.Audio.Common.Windows.HistoryMonitor
{
    public static class HistoryMonitorConstants
    {
        public const double HISTORY_SIZE = 10 * 60.0;

        public const int REFRESH_INTERVAL_MILLISEC = 1000;
    }
}
