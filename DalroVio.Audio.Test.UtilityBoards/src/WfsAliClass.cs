/*
 * Switches an FTDI device whose description contains "WFS_ALI" between named modes by writing its
 * bit-bang pin byte. The constructor keeps the last matching device. SetSerial maps a selector
 * string to one mode method, and each mode method opens the device by serial, reads the pins,
 * builds a new byte, writes it with SetBitMode, reads back and closes. SetShutDown and
 * SetCycleReset change bits of the byte just read. SetNormal, SetBootLoader and SetDischarge write
 * a fixed byte whatever the pins held.
 */
using FTD2XX_NET;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DalroVio.Audio.Test.UtilityBoards
{
    public class WfsAliClass
    {
        private FTDI ftdiDevice;
        private List<string> FtdiDevicesList = new List<string>();
        private string selectedFTDI = "";
        private string selectedFTDISerial = "";

        private uint ftdiDeviceCount = 0;
        private FTDI.FT_STATUS ftStatus = FTDI.FT_STATUS.FT_OK;
        byte ucMask = 0;
        private string statusAliBoard = "NORMAL";

        string GetSerialFromSelectedFTDI()
        {
            var split = selectedFTDI.Split('|');
            if (split.Length == 2)
                return split[1];
            return "error";
        }
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        public WfsAliClass()
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        {
            ftdiDevice = new FTDI();
            ftStatus = ftdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
            FTDI.FT_DEVICE_INFO_NODE[] ftDeviceList = new FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];
            ftStatus = ftdiDevice.GetDeviceList(ftDeviceList);
            if (ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                // There is no break, so the last device whose description contains "WFS_ALI" wins.
                for (uint i = 0; i < ftDeviceList.Length; i++)
                {
                    if (ftDeviceList[i].Description.Contains("WFS_ALI"))
                        selectedFTDI = ftDeviceList[i].Description.Replace(" ", "").Replace(".", "") + "|" + ftDeviceList[i].SerialNumber;
                }
            }
        }

        public bool SetShutDown(out string msg)
        {
            msg = "";
            try
            {
                // An exception from any step is caught, and the method returns false with "ERROR:
                // " plus the exception message.
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // Clears bits 0, 2 and 3 and keeps bit 1 and bits 4 to 7 as read: 0b11111111
                // becomes 0b11110010.
                ucMask &= 0b11110010;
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

        public bool SetNormal(out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // The constant replaces the byte just read, so the earlier read has no effect on
                // the result; only bit 1 is low.
                ucMask = 0b11111101;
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

        public bool SetBootLoader(out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // A fixed byte with bits 0 to 2 low and bits 3 to 7 high.
                ucMask = 0b11111000;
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

        public bool SetCycleReset(out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // XOR flips bit 3 from its read state, so 0b11111101 becomes 0b11110101. The
                // second XOR after the wait flips it back, so the pulse goes low or high depending
                // on where bit 3 started.
                ucMask ^= 0b00001000;
                ftdiDevice.SetBitMode(ucMask, FTDI.FT_BIT_MODES.FT_BIT_MODE_ASYNC_BITBANG);
                ftdiDevice.GetPinStates(ref ucMask);
                // Four 500 ms sleeps hold the flipped state for about 2 seconds while the device
                // stays open, blocking the calling thread.
                Thread.Sleep(500);
                Thread.Sleep(500);
                Thread.Sleep(500);
                Thread.Sleep(500);

                // The pins are read again before the second flip, so bit 3 is restored from the
                // current pin state and not from the byte computed earlier.
                ftdiDevice.GetPinStates(ref ucMask);
                ucMask ^= 0b00001000;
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

        public bool SetDischarge(out string msg)
        {
            msg = "";
            try
            {
                var ftStatus = ftdiDevice.OpenBySerialNumber(GetSerialFromSelectedFTDI());
                ftdiDevice.GetPinStates(ref ucMask);
                // A fixed byte with bits 0 and 1 low. SetNormal writes 0b11111101 and
                // SetBootLoader writes 0b11111000, so these three modes differ only in bits 0 to
                // 2.
                ucMask = 0b11111100;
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
        /// Selectors are matched exactly and case-sensitively, including the space in "CYCLE
        /// RESET"; anything else returns false without opening the device.
        /// </summary>
        public bool SetSerial(string selector, out string msg)
        {
            //Shut_down: ALI BOARD off
            if (selector == "SHUTDOWN") return SetShutDown(out msg);

            //Normal: ALI BOARD running
            if (selector == "NORMAL") return SetNormal(out msg);

            //Bootloader: ALI BOARD running bootloader
            if (selector == "BOOT") return SetBootLoader(out msg);

            //Cycle_reset: ALI BOARD cycle reset
            if (selector == "CYCLE RESET") return SetCycleReset(out msg);

            if (selector == "DISCHARGE") return SetDischarge(out msg);

            msg = "ERROR: field unknown";
            return false;

        }
    }
}
