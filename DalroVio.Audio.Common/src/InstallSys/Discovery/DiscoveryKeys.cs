/*
 * String keys for discovery entries: tag, manufacturer and protocol ids, protocol port, easy-swap
 * id, serving flag and project info.
 */
namespace DalroVio.Audio.Common.InstallSys.Discovery
{
    public static class DiscoveryKeys
    {
        public const string TAG_KEY = "TAG";
        public const string MANUFACTURER_ID_KEY = "MANUFACTURER_ID";
        public const string PROTOCOL_ID_KEY = "PROTOCOL_ID";
        public const string PROTOCOL_PORT_KEY = "PROTOCOL_PORT";
        /// <summary>
        /// The value is EASYSWAP_ID, with no underscore inside EASYSWAP, unlike the constant's
        /// name.
        /// </summary>
        public const string EASY_SWAP_ID = "EASYSWAP_ID";
        public const string IS_SERVING_KEY = "IS_SERVING";
        public const string PROJECT_INFO = "PROJECT_INFO";
    }
}
