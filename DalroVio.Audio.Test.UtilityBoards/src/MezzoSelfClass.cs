/*
 * Sets three open or closed paths on an FTDI device whose description contains "MEZZO_SELF", each
 * on its own bit of the bit-bang pin byte: bit 0 for OUT34>IN12, bit 1 for OUT12>IN34, bit 2 for
 * ANA>JACK. The constructor selects the device, and GetStatus reports whether that worked. Each
 * setter opens the device by serial, reads the pins, sets or clears only its own bit, writes the
 * byte back and closes, so one setter never changes another's path. The requested position is
 * stored in the matching status string only after this sequence completes.
 */
using FTD2XX_NET;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Test.UtilityBoards
{
    public class MezzoSelfClass
    {
        private FTDI ftdiDevice;
        private List<string> FtdiDevicesList = new List<string>();
        private string selectedFTDI = "";
        private string selectedFTDISerial = "";

        private uint ftdiDeviceCount = 0;
        private FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;
        byte ucMask = 0;

        /// <summary>
        /// Last requested position of each path, held as the same strings the setters compare
        /// against; each starts in its _OPEN form.
        /// </summary>
        private string OUT34toIN12Status = "OUT34>IN12_OPEN";
        private string OUT12toIN34Status = "OUT12>IN34_OPEN";
        private string ANAtoJACKStatus = "ANA>JACK_OPEN";

        /// <summary>
        /// Yields "error" when no device was selected or when the stored text does not hold exactly
        /// one '|'.
        /// </summary>
        string GetSerialFromSelectedFTDI()
        {
            var split = selectedFTDI.Split('|');
            if (split.Length == 2)
                return split[1];
            return "error";
        }

        /// <summary>
        /// True only when the constructor's last FTDI call returned FT_OK and some description
        /// matched; with no match, selectedFTDI stays empty and this returns false.
        /// </summary>
        public bool GetStatus()
        {
            if (ftStatus == FTDI.FT_STATUS.FT_OK && selectedFTDI != "")
                return true;
            return false;
        }
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        public MezzoSelfClass()
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        {
            ftdiDevice = new FTDI();
            ftStatus = ftdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            FTDI.FT_DEVICE_INFO_NODE[] ftDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];
            ftStatus = ftdiDevice.GetDeviceList(ftDeviceList);
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                // There is no break, so when several descriptions contain "MEZZO_SELF", the last
                // one in the list is the one kept.
                for (uint i = 0; i < ftDeviceList.Length; i++)
                {
                    if (ftDeviceList[i].Description.Contains("MEZZO_SELF"))
                        selectedFTDI = ftDeviceList[i].Description.Replace(" ", "").Replace(".", "") + "|" + ftDeviceList[i].SerialNumber;
                }
            }
        }

        public bool OUT34IN12_Set(string forceRly, out string msg)
        {
            msg = "";
            try
            {
                // A failed open returns false with the status name after "ERROR: " and leaves both
                // the pins and the status string unchanged.
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    msg = "ERROR: " + ftStatus.ToString();
                    return false;
                }

                ftStatus = ftdiDevice.GetPinStates(ref ucMask);
                // Only the exact string "OUT34>IN12_CLOSE" sets bit 0. Any other value, including
                // null or a different case, clears it and is recorded as OPEN.
                if (forceRly == "OUT34>IN12_CLOSE")
                    ucMask |= 0b00000001;
                else
                    ucMask &= 0b11111110;
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                ftdiDevice.Close();
                // The same test runs again after Close so that the stored string matches the bit
                // just written.
                if (forceRly == "OUT34>IN12_CLOSE")
                    OUT34toIN12Status = "OUT34>IN12_CLOSE";
                else
                    OUT34toIN12Status = "OUT34>IN12_OPEN";

                msg = "OK";
                return true;
            }
            catch (Exception ex)
            {
                msg = "ERROR: " + ex.Message;
                return false;
            }
        }

        public bool OUT12IN34_Set(string forceRly, out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    msg = "ERROR: " + ftStatus.ToString();
                    return false;
                }

                ftdiDevice.GetPinStates(ref ucMask);
                // Changes bit 1 only: 0b00000101 with "OUT12>IN34_CLOSE" becomes 0b00000111, and
                // any other value clears bit 1 while bits 0 and 2 stay.
                if (forceRly == "OUT12>IN34_CLOSE")
                    ucMask |= 0b00000010;
                else
                    ucMask &= 0b11111101;
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                ftdiDevice.Close();
                if (forceRly == "OUT12>IN34_CLOSE")
                    OUT12toIN34Status = "OUT12>IN34_CLOSE";
                else
                    OUT12toIN34Status = "OUT12>IN34_OPEN";

                msg = "OK";
                return true;
            }
            catch (Exception ex)
            {
                msg = "ERROR: " + ex.Message;
                return false;
            }

        }

        public bool ANAtoJACK_Set(string forceRly, out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                if (ftStatus != FTDI.FT_STATUS.FT_OK)
                {
                    msg = "ERROR: " + ftStatus.ToString();
                    return false;
                }

                ftdiDevice.GetPinStates(ref ucMask);
                // Changes bit 2 only: for example, 0b00000111 with anything but "ANA>JACK_CLOSE"
                // becomes 0b00000011.
                if (forceRly == "ANA>JACK_CLOSE")
                    ucMask |= 0b00000100;
                else
                    ucMask &= 0b11111011;
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                ftdiDevice.Close();
                if (forceRly == "ANA>JACK_CLOSE")
                    ANAtoJACKStatus = "ANA>JACK_CLOSE";
                else
                    ANAtoJACKStatus = "ANA>JACK_OPEN";

                msg = "OK";
                return true;
            }
            catch (Exception ex)
            {
                msg = "ERROR: " + ex.Message;
                return false;
            }

        }
    }
}
