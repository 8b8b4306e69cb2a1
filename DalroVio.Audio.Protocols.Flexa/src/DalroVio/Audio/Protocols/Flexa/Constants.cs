namespace DalroVio.Audio.Protocols.Flexa
{
    /// <summary>
    /// Wire-protocol bytes, field sizes, map offsets and model identifiers shared by the protocol
    /// code.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Index used for the currently playing preset rather than a stored slot; negative so it
        /// never clashes with a stored slot index.
        /// </summary>
        public const int FLEXA_PLAYING_PRESET_INDEX = -1;

        //  First byte that identifies products 4Channel
        public const byte IDMODEL_0 = 68;
        // Second byte that identifies products 4Channel
        public const byte IDMODEL_1 = 48;
        //  First Byte of a Packet Frame
        public const byte STX = 64;
        //  Last Byte of a Packet Frame
        public const byte ETX = 33;
        //  Escape Byte - introduced to avoid possible control bytes in the Data Buffer
        public const byte ESCAPE = 27;
        //  Escaped Byte
        public const byte ESCAPEOFF = 96;
        //  First byte of Discovery
        public const byte DISCOVERY = 63;
        //  field ('Tag32' - IDSource - IdModel) separator
        public const byte PACKET_FIELD_SEPARATOR = 28;

        /// <summary>
        /// Bytes that open and close a debug section.
        /// </summary>
        public const byte START_DEBUG = 123;
        public const byte END_DEBUG = 125;


        //  Positive acknowledgment
        public const byte ACK = 6;
        //  Negative acknowledgment
        public const byte NACK = 21;
        //  Invalid parameter (command doesn't exist or parameter not allowed)
        public const byte INV = 4;
        //  Out Of Range parameter value
        public const byte OOR = 5;

        //Minimum Received packet size in bytes without payload
        public const int ACK_BYTE_SIZE = 1;
        /// <summary>
        /// Each reply status byte takes one byte on the wire.
        /// </summary>
        public const int NACK_BYTE_SIZE = 1;
        public const int INV_BYTE_SIZE = 1;
        public const int OOR_BYTE_SIZE = 1;
        public const int STX_BYTE_SIZE = 1;
        public const int ETX_BYTE_SIZE = 1;
        public const int CKS_BYTE_SIZE = 1;
        public const int CMD_BYTE_SIZE = 1;
        public const int IDSOURCE_BYTE_SIZE = 1;
        /// <summary>
        /// The model id is two bytes, matching IDMODEL_0 and IDMODEL_1.
        /// </summary>
        public const int IDMODEL_BYTE_SIZE = 2;
        public const int TAG32_BYTE_SIZE = 4;
        public const int RESPONSE_DATA_BEFORE_IDMODEL_BYTE_SIZE = 2;
        public const int RESPONSE_DATA_BEFORE_PAYLOAD_BYTE_SIZE = 4;
        /// <summary>
        /// Smallest accepted reply; same value as a reply with no payload, so an empty payload is
        /// still valid.
        /// </summary>
        public const int MINIMUM_RESPONSE_BYTE_SIZE = 6;
        public const int RESPONSE_NOPAYLOAD_BYTE_SIZE = 6;

        //Request Command
        public const int CMD_OFFSET_BYTE = 2;

        //PBUS byte fields
        private const int PBUS_OPER_BYTE_SIZE = 1;
        /// <summary>
        /// With the one-byte operation and the two-byte size these add up to PBUS_CMD_BYTE_SIZE: 1
        /// + 4 + 2 = 7.
        /// </summary>
        private const int PBUS_ADDR_BYTE_SIZE = 4;
        private const int PBUS_SIZE16_BYTE_SIZE = 2;

        public const int PBUS_CMD_BYTE_SIZE = 7;

        /// <summary>
        /// Upper bounds for sub-packets and DSP data blocks, in bytes.
        /// </summary>
        public const int SUB_PACKET_MAX_BYTE_SIZE = 100;
        public const int MAX_DSP_DATA_SIZE = 30;
        public const int MAX_SINGLE_DSP_DATA_SIZE = 4;

        //Save data maps for wifi
        //from wifi
        public const int HEADER_SIZE = 585;
        /// <summary>
        /// Sizes and offsets into the saved data map exchanged over wifi; changing them shifts
        /// every later field.
        /// </summary>
        public const int DSP_MODEL_SIZE = 2;
        public const int DSP_PROGRAM_SIZE = 5120;
        public const int DSP_PARAM_OFFSET = 5707;
        public const int UI_PARAM_OFFSET = 10334;
        public const int SUB_COLLECTION_SIZE = 5;
        public const int NAME_SIZE = 15;
        public const int DATA_CAPTURE0_SIZE = 3;

        //model id
        public const string MODEL_ID_LOTOPX = "DLPX";
        public const string MODEL_ID_LOTORK = "DLRK";
        /// <summary>
        /// The two four-channel models share the same suffix after the hyphen.
        /// </summary>
        public const string MODEL_ID_TTM12K4 = "DTTM12K4-TTM12K4";
        public const string MODEL_ID_TTM8K4 = "DTTM8K4-TTM12K4";



        /// <summary>
        /// Setting keys exchanged with the network-audio module; the string values are wire keys
        /// and must stay exact.
        /// </summary>
        public static class DanteKeys {
            public const string MODEL = "MODEL";
            public const string NAME = "NAME";
            public const string AUDINATE_VERSION = "VER";
            public const string GARSALIN_VERSION = "AUDINATE_GARSALIN_VER";
            public const string NUM_RX = "NUM_RX";
            public const string NUM_TX = "NUM_TX";
            public const string AVAILABLE_PORTS = "PORT_AVAILABLE";
            public const string CURRENT_PORT = "PORT_CURRENT";
            public const string AVAILABLE_SAMPLE_RATES = "SR_AVAILABLE";
            public const string CURRENT_SAMPLE_RATE = "SR_CURRENT";
            public const string CURRENT_AES67_STATUS = "AES67_CURRENT";
            public const string CURRENT_LATENCY = "LATENCY_CURRENT";
            public const string CURRENT_DISABLE_TX = "DISABLE-TX";
            public const string TAPPING = "TAPPING";
            public const string TXLABEL = "TXLABEL";
            public const string PTP_DOMAIN = "PTPDOMAIN";
            public const string PTP_PRIORITY1 = "PTPPRIORITY1";
            public const string PTP_PRIORITY2 = "PTPPRIORITY2";
            public const string PTP_SLAVE_ONLY = "PTP-SLAVE-ONLY";

            /// <summary>
            /// Key used to ask the network-audio module to restart.
            /// </summary>
            public const string REBOOT = "REBOOT";
        }
    }
}
