/*
 * Byte values, field sizes and string codes used to build and parse IPAL frames: framing and
 * escape bytes, one-byte replies, field widths and offsets, and codes and reply tags for DSP
 * parameter groups and firmware transfer. EscapeUtil treats STX, ETX, ESCAPE, START_DEBUG and
 * END_DEBUG as its reserved set. IPALCrc never returns STX or ETX as a checksum.
 */
namespace IPALProtocol
{
    class Constants
    {
        public const byte IDMODEL_0 = 0x49;
        public const byte IDMODEL_1 = 0x30;
        public const byte IDMODEL_1_MDRIVE = 0x31;
        public const byte IDMODEL_1_IPALNEW = 0x32;
        public const byte IDMODEL_1_MDRIVENEW = 0x33;
        public const byte IDMODEL_1_IPAL_FW_1_8 = 0x34;
        public const byte IDMODEL_1_MDRIVE_FW_1_8 = 0x35;
        public const byte IPAL_DSP_0 = 0x30;
        public const byte IPAL_DSP_1 = 0x34;

        public const string IPAL_DSP_BOARD = "04";

        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte ESCAPE = 0x1b;
        /// <summary>
        /// Inside a frame, a reserved byte is sent as ESCAPE followed by the byte plus ESCAPEOFF,
        /// so STX 0x02 becomes 0x1B 0x42; unescaping subtracts ESCAPEOFF again.
        /// </summary>
        public const byte ESCAPEOFF = 0x40;
        public const byte START_DEBUG = 0x7b;
        public const byte END_DEBUG = 0x7d;
        public const byte ACK = 0x06;
        public const byte NACK = 0x15;
        public const byte INV = 0x04;
        public const byte OOR = 0x05;
        public const int ACK_BYTE_SIZE = 1;
        public const int NACK_BYTE_SIZE = 1;
        public const int INV_BYTE_SIZE = 1;
        public const int OOR_BYTE_SIZE = 1;
        public const int STX_BYTE_SIZE = 1;
        public const int ETX_BYTE_SIZE = 1;
        public const int CKS_BYTE_SIZE = 1;
        public const int CMD_BYTE_SIZE = 1;

        public const int IDSOURCE_BYTE_SIZE = 2;
        public const int IDMODEL_BYTE_SIZE = 2;
        public const int SUBCMD_DEST_BYTE_SIZE = 2;
        public const int SUBCMD_CMD_BYTE_SIZE = 1;

        /// <summary>
        /// Equals STX (1) + IDSOURCE (2) + CMD (1) = 4, which agrees with CMD_OFFSET_BYTE 3; adding
        /// IDMODEL (2) gives the 6 below.
        /// </summary>
        public const int RESPONSE_DATA_BEFORE_IDMODEL_BYTE_SIZE = 4;
        public const int RESPONSE_DATA_BEFORE_PAYLOAD_BYTE_SIZE = 6;
        public const int MINIMUM_RESPONSE_BYTE_SIZE = 8;
        public const int MINIMUM_REQUEST_BYTE_SIZE = 6;
        /// <summary>
        /// 6 + 1 + 1 = 8, the same value as MINIMUM_RESPONSE_BYTE_SIZE.
        /// </summary>
        public const int RESPONSE_NOPAYLOAD_BYTE_SIZE = RESPONSE_DATA_BEFORE_PAYLOAD_BYTE_SIZE + CKS_BYTE_SIZE + ETX_BYTE_SIZE;
        public const int CMD_OFFSET_BYTE = 3;
        public const int SUBCMD_OFFSET_BYTE = 8;
        /// <summary>
        /// SUBCMD_OFFSET_BYTE 8 + SUBCMD_CMD 1 + CKS 1 + ETX 1 = 11.
        /// </summary>
        public const int MINIMUM_SUBCMD_RESPONSE_BYTE_SIZE = 11;
        public const int DSP_GET_PAYLOAD_BYTE_SIZE = 8;

        public const string GETALL_PARAM_CHANNEL = "00";
        public const string GETALL_PARAM_LIMITER = "03";
        public const string GETALL_PARAM_EQUALIZER = "04";
        /// <summary>
        /// Each group code pairs with a reply tag and a byte size, for example channel "00" with
        /// 0xCAFE and 198.
        /// </summary>
        public const ushort GETALL_PARAM_CHANNEL_REPLY_TAG = 0xCAFE;
        public const int GETALL_PARAM_CHANNEL_SIZE = 198;
        public const ushort GETALL_PARAM_LIMITER_REPLY_TAG = 0xCADE;
        public const int GETALL_PARAM_LIMITER_SIZE = 103;
        public const ushort GETALL_PARAM_EQUALIZER_REPLY_TAG = 0xEFFE;
        public const int GETALL_PARAM_EQUALIZER_SIZE = 405;

        public const string SET_BINARY_PARAM_VERSION = "01";

        public const string UPDATE_FIRMWARE_TRANSFER_BLOCK = "00";
        public const string UPDATE_FIRMWARE_TRANSFER_COMPLETE = "01";

    }
}
