/*
 * Board identifiers as string constants, used as keys of the firmware version table.
 * NotAvailable's value "NA" is compared against reported version strings rather than board codes.
 */
namespace DalroVio.Audio.Common
{
    public static class BoardCodes
    {
        public static string KFRNT { get { return "KFRNT"; } }
        public static string KDSP { get { return "KDSP"; } }
        public static string KCTRL { get { return "KCTRL"; } }
        public static string KAESOP { get { return "KAESOP"; } }
        public static string DSPC { get { return "DSPC"; } }
        public static string DSPD { get { return "DSPD"; } }
        public static string XuC { get { return "XuC"; } }
        public static string DSPL { get { return "DSPL"; } }
        public static string NotAvailable { get { return "NA"; } }
        public static string DSP4uC { get { return "DSP4uC"; } }
        public static string DSP4sH { get { return "DSP4sH"; } }
    }
}
