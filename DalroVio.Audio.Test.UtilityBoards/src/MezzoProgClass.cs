/*
 * Drives an FTDI device in asynchronous bit-bang mode by changing single bits of its pin byte for
 * the SOA and DSP selections. The constructor scans the attached FTDI devices once, picks the
 * first whose description contains a MEZZO_PROG name, and keeps its serial in selectedFTDI. Every
 * setter reopens the device by that serial and then follows the same order: open, read the pins
 * into ucMask, change bits, write the byte with SetBitMode, read again, close. The JTAG methods
 * touch bits 1 and 3, the serial methods touch bits 2 and 3, and SetJTAGAndSerial rewrites bits 0
 * to 3 at once.
 */
using FTD2XX_NET;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Test.UtilityBoards
{
    public class MezzoProgClass
    {
        public enum MezzoProgTypeEnum { NONE = 0,MEZZO_PROG, MEZZO_PROG_2 }
        /// <summary>
        /// Stays NONE when the device list cannot be read, is empty, or has no matching
        /// description, since NONE is the enum's zero value.
        /// </summary>
        public MezzoProgTypeEnum MezzoProgType { get; private set; }
        private readonly FTDI ftdiDevice;
        private List<string> FtdiDevicesList = new();
        /// <summary>
        /// Holds the matched description with spaces and dots removed, a '|', then the serial. For
        /// example, description "MEZZO_PROG_2 A.B" with serial "S1" gives "MEZZO_PROG_2AB|S1". It
        /// is empty when nothing matched.
        /// </summary>
        private readonly string selectedFTDI = "";

        private readonly uint ftdiDeviceCount;
        private readonly FTDI.FT_STATUS ftStatus;
        private byte ucMask;

        public MezzoProgClass()
        {
            ftdiDevice = new FTDI();
            ftStatus = ftdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            var ftDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];
            ftStatus = ftdiDevice.GetDeviceList(ftDeviceList);
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                for (uint i = 0; i < ftDeviceList.Length; i++)
                {
                    MezzoProgType = MezzoProgTypeEnum.NONE;
                    // MEZZO_PROG is a substring of MEZZO_PROG_2, so the longer name is tested
                    // first; otherwise every MEZZO_PROG_2 device would be typed as MEZZO_PROG.
                    if (ftDeviceList[i].Description.Contains(MezzoProgTypeEnum.MEZZO_PROG_2.ToString()))
                        MezzoProgType = MezzoProgTypeEnum.MEZZO_PROG_2;
                    else if (ftDeviceList[i].Description.Contains(MezzoProgTypeEnum.MEZZO_PROG.ToString()))
                        MezzoProgType = MezzoProgTypeEnum.MEZZO_PROG;

                    if (MezzoProgType != MezzoProgTypeEnum.NONE)
                    {
                        selectedFTDI = ftDeviceList[i].Description.Replace(" ", "").Replace(".", "") + "|" + ftDeviceList[i].SerialNumber;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text after the '|'. An empty selectedFTDI splits into one element, and a '|'
        /// inside the description or serial gives more than two. Both cases return the literal
        /// "error", which is then passed to OpenBySerialNumber as a serial.
        /// </summary>
        string GetSerialFromSelectedFTDI()
        {
            var split = selectedFTDI.Split('|');
            if (split.Length == 2)
                return split[1];
            return "error";
        }

        /// <summary>
        /// Exact, case-sensitive match on "SOA" or "DSP"; any other selector returns false without
        /// opening the device.
        /// </summary>
        public bool SetJTAG(string selector, out string msg)
        {
            if (selector == "SOA")return SetJTAGSOA(out msg);
            if (selector == "DSP") return SetJTAGDSP(out msg);
            msg = "ERROR: field unknown";
            return false;
        }

        public bool SetJTAGDSP(out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // & binds tighter than |, so bit 3 is cleared and then bit 1 is set: 0b00001101
                // becomes 0b00000101, then 0b00000111. Bit 2, used by the serial methods, keeps
                // its state.
                ucMask = (byte)(ucMask & 0b11110111 | 0b00000010);
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                ftdiDevice.Close();
                msg = "OK";
                return true;
            }
            catch (Exception ex)
            {
                msg = "ERROR: " + ex.Message;
                return false;
            }
        }

        public bool SetJTAGSOA(out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // The constants combine to 0b11110101, which clears bits 3 and 1 together:
                // 0b00001111 becomes 0b00000101. Bit 2 is untouched.
                ucMask &= 0b11110111 & 0b11111101;
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                ftdiDevice.Close();
                msg = "OK";
                return true;
            }
            catch (Exception ex)
            {
                msg = "ERROR: " + ex.Message;
                return false;
            }
        }

        public bool SetSerial(string selector, out string msg)
        {
            if (selector == "SOA") return SetSerialSOA(out msg);
            if (selector == "DSP") return SetSerialDSP(out msg);
            msg = "ERROR: field unknown";
            return false;
        }

        public bool SetSerialDSP(out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // Clears bit 3 and sets bit 2, leaving bit 1 as the JTAG methods left it:
                // 0b00001010 becomes 0b00000110.
                ucMask = (byte)(ucMask & 0b11110111 | 0b00000100);
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                ftdiDevice.Close();
                msg = "OK";
                return true;
            }
            catch (Exception ex)
            {
                msg = "ERROR: " + ex.Message;
                return false;
            }
        }
        public bool SetSerialSOA(out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // The combined mask is 0b11110011, which clears bits 3 and 2 and keeps bit 1:
                // 0b00001110 becomes 0b00000010.
                ucMask &= 0b11110111 & 0b11111011;
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                ftdiDevice.Close();
                msg = "OK";
                return true;
            }
            catch (Exception ex)
            {
                msg = "ERROR: " + ex.Message;
                return false;
            }
        }
        public bool SetJTAGAndSerial(string s, out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);

                BitsEnum preserveUpperBits = BitsEnum.BIT5 | BitsEnum.BIT6 | BitsEnum.BIT7 | BitsEnum.BIT8;
                // preserveUpperBits is 0b11110000, so bits 4 to 7 keep their read state and bits 0
                // to 3, BOOT and BUZZER included, start cleared. For example, 0b10101111 becomes
                // 0b10100000, then "AES67" gives 0b10100110.
                ucMask &= (byte)preserveUpperBits;
                // A string matching no case behaves like "SOA": bits 0 to 3 are written clear and
                // the method still returns true.
                switch (s)
                {
                    case "DSP":
                        ucMask |= (byte)BitsEnum.DSP_SELECT;
                        break;
                    case "AES67":
                        ucMask |= (byte)BitsEnum.DSP_SELECT;
                        ucMask |= (byte)BitsEnum.AOIP_SELECT;
                        break;
                    case "SOA":
                        break;
                }
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                ftdiDevice.Close();
                msg = "OK";
                return true;
            }
            catch (Exception ex)
            {
                msg = "ERROR: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// BIT5 to BIT8 are the flags 1&lt;&lt;4 to 1&lt;&lt;7, that is bits 4 to 7 counted from
        /// zero. Only SetJTAGAndSerial uses this enum; the other setters use literal masks for the
        /// same bits.
        /// </summary>
        [Flags]
        private enum BitsEnum : byte
        {
            NONE = 0,
            BOOT = 1 << 0,      // 0b00000001
            DSP_SELECT = 1 << 1,     // 0b00000010
            AOIP_SELECT = 1 << 2,    // 0b00000100
            BUZZER = 1 << 3,     // 0b00001000
            BIT5 = 1 << 4,
            BIT6 = 1 << 5,
            BIT7 = 1 << 6,
            BIT8 = 1 << 7,

        }
    }
}
