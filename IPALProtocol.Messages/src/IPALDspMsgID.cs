/*
 * Command bytes for DSP get, set and firmware-update messages; the two update sub-steps 0x00 and
 * 0x01 match the "00" and "01" transfer codes in Constants.
 */
namespace IPALProtocol
{
    class IPALDspMsgID
    {
        public const byte GET_ALLDSPPARMS = 0x43;
        public const byte GET_DSPPARMS =    0x47;
        public const byte SET_DSPPARMS =    0x48;
        public const byte SET_ALLDSPPARMS = 0x6a;
        public const byte UPDATE_FW =       0x46;
        public const byte UPDATE_FW_WRITEDATA = 0x00;
        public const byte UPDATE_FW_COMPLETE = 0x01;
    }
}
