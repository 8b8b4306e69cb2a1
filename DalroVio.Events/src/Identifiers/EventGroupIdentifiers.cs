/*
 * Fixed event group identifiers exposed as read-only string properties; each is expression-bodied,
 * so every read returns the same literal and no caller can change it.
 */
namespace DalroVio.Events.Identifiers
{
    public static class EventGroupIdentifiers
    {
        public static string ApplicationRunning => "1000";

        public static string ImpedanceOutOfRange => "2001";

        public static string LinkLost => "3001";

        public static string HighTemperature => "4001";

        public static string MainsLost => "5001";

        public static string AES3Lost => "5015";

        public static string Protection => "6001";

        public static string GpoAlarmOutOfRange => "7001";

        public static string HwFault => "8001";

        public static string UserLogin => "10001";

        public static string DeviceReset => "11001";

        public static string ProjectLoaded => "12001";

        public static string LocalUserLogin => "13001";
    }
}
