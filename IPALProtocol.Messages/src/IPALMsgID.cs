/*
 * Command byte values for IPAL message types. None of them is a reserved framing byte, so
 * EscapeUtil sends them unchanged.
 */
using System.Collections.Generic;

namespace IPALProtocol
{
    /// <summary>
    /// List of message id managed by the AIPAL
    /// </summary>
    class IPALMsgID
    {
        public const byte INFO = 0x49;
        public const byte LEVELS = 0x4c;
        public const byte STATE = 0x53;
        public const byte SUBCMD = 0x78;
        public const byte SPARE_WRITE = 0x57;
        public const byte SPARE_READ = 0x52;
        public const byte SERIAL_WRITE = 0x77;
        public const byte VENDORSTRING_WRITE = 0x76;

        /// <summary>
        /// These values match IPALDspMsgID; for example, DSP_GETALLP and GET_ALLDSPPARMS are both
        /// 0x43.
        /// </summary>
        public const byte DSP_GETALLP = 0x43;
        public const byte DSP_SETALLP = 0x6a;
        public const byte DSP_GETP = 0x47;
        public const byte DSP_SETP = 0x48;
        public const byte DSP_UPDATE_FW = 0x46;
    }
}
