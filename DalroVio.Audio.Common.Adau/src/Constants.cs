/*
 * Collects the fixed byte values and sizes that the protocol and preset code share: frame and
 * reply control bytes, the width of each frame field, offsets into a stored preset, and sentinel
 * filter indices. Every member is const, so C# copies the values into each assembly that uses
 * them, and a change takes effect there only after that assembly is rebuilt.
 */
using System;

namespace DalroVio.Audio.Common.Adau
{
    public class Constants
    {
        
        public const byte IDMODEL_0 = 0x44;
        public const byte IDMODEL_1 = 0x30;
        /// <summary>
        /// STX, ETX, ESCAPE, ACK and NACK use the standard ASCII values for start of text, end of
        /// text, escape, acknowledge and negative acknowledge.
        /// </summary>
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte ESCAPE = 0x1B;
        public const byte ESCAPEOFF = 0x40;
        public const byte START_DEBUG = (byte)'{';
        public const byte END_DEBUG = (byte)'}';

        public const byte ACK = 0x06;
        public const byte NACK = 0x15;
        public const byte INV = 0x04;
        public const byte OOR = 0x05;

        public const Int32 ACK_BYTE_SIZE = 1;
        public const Int32 NACK_BYTE_SIZE = 1;
        public const Int32 INV_BYTE_SIZE = 1;
        public const Int32 OOR_BYTE_SIZE = 1;
        public const Int32 STX_BYTE_SIZE = 1;
        public const Int32 ETX_BYTE_SIZE = 1;
        public const Int32 CKS_BYTE_SIZE = 1;
        public const Int32 CMD_BYTE_SIZE = 1;
        public const Int32 IDSOURCE_BYTE_SIZE = 2;
        public const Int32 IDMODEL_BYTE_SIZE = 2;
        public const Int32 TAG32_BYTE_SIZE = 4;
        public const Int32 RESPONSE_DATA_BEFORE_IDMODEL_BYTE_SIZE = 4;
        public const Int32 RESPONSE_DATA_BEFORE_PAYLOAD_BYTE_SIZE = 10;
        /// <summary>
        /// Both sizes are 12, which is RESPONSE_DATA_BEFORE_PAYLOAD_BYTE_SIZE (10) plus
        /// CKS_BYTE_SIZE and ETX_BYTE_SIZE (1 each).
        /// </summary>
        public const Int32 MINIMUM_RESPONSE_BYTE_SIZE = 12;
        public const Int32 RESPONSE_NOPAYLOAD_BYTE_SIZE = 12;
        public const Int32 CMD_OFFSET_BYTE = 3;

        /// <summary>
        /// PBUS_CMD_BYTE_SIZE is the sum of these three private parts: 1 + 4 + 2 = 7 bytes.
        /// </summary>
        private const Int32 PBUS_OPER_BYTE_SIZE = 1;
        private const Int32 PBUS_ADDR_BYTE_SIZE = 4;
        private const Int32 PBUS_SIZE16_BYTE_SIZE = 2;
        public const Int32 PBUS_CMD_BYTE_SIZE = PBUS_OPER_BYTE_SIZE + PBUS_ADDR_BYTE_SIZE + PBUS_SIZE16_BYTE_SIZE;

        public const Int32 SUB_PACKET_MAX_BYTE_SIZE = 100;

        public const Int32 MAX_DSP_DATA_SIZE = 30;
        public const Int32 MAX_SINGLE_DSP_DATA_SIZE = 4;

        public const Int32 HEADER_SIZE = 585;

        public const Int32 DSP_MODEL_SIZE = 2;

        public const Int32 DSP_PROGRAM_SIZE = 5120;

        public const Int32 DSP_PARAM_OFFSET = 5707;

        public const Int32 UI_PARAM_OFFSET = 10334;

        public const Int32 SUB_COLLECTION_SIZE = 5;

        public const Int32 NAME_SIZE = 15;

        public const Int32 PRESET_NAME_SIZE = 30;




        //ADD BYTES FOR ADVANCED PARAMETERS CAPTURE BLOCK
        //BlockID = 0 (no blocks will be captured)
        public const Int32 DATA_CAPTURE0_SIZE = 3;


        //ADD BYTES FOR LOCKING DATA
        public const Int32 SLOT_LOCKING_BLOCK_SIZE = 5;

        /// <summary>
        /// The three sentinels are all negative and distinct, so none of them can equal a filter
        /// index of zero or more.
        /// </summary>
        public const Int32 INVALID_FILTER_INDEX = -1;
        public const Int32 NEEDED_FILTER_INDEX = -2;
        public const Int32 RESERVED_FILTER_INDEX = -3;

    }
}
