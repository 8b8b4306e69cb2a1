namespace DalroVio.Audio.Common.Flexa
{
    /// <summary>
    /// Fixed name length and the setting keys used to look up device values.
    /// </summary>
    public class Constants
    {
        public const int NAME_SIZE = 15;
        /// <summary>
        /// Used as the dictionary key by GetMacAddressOperation, so renaming it breaks that lookup.
        /// </summary>
        public const string MAC_ADDRESS_PATH = @"flexa.macaddress";
        public const string STANDBY_PATH = @"flexa.general.standby";
        public const string FIRMWARE_PATH = @"flexa.firmware";
        public const string NAME_PATH = @"flexa.name";
        public const string SERIAL_PATH = @"flexa.serialnumber";
        public const string NUMBEROFCHANNELS_PATH = @"flexa.numberofchannels";
    }
}
