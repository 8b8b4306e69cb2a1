/*
 * Each path is checked on its own: null or empty gives false, the "/dev/cu." prefix match is
 * case-sensitive, and only the text after the prefix is searched.
 */
using System;

namespace DalroVio.Network.Helpers
{
    // Keeps only the macOS cu.* callout serial ports whose name contains "usb".
    public static class MacOSSerialPortFilter
    {
        private const string CALLOUT_PREFIX = "/dev/cu.";
        private const string USB_MARKER = "usb";

        public static bool IsUserVisible(string portName)
        {
            if(string.IsNullOrEmpty(portName))
                return false;

            if(!portName.StartsWith(CALLOUT_PREFIX, StringComparison.Ordinal))
                return false;

            string suffix = portName.Substring(CALLOUT_PREFIX.Length);
            // Case is ignored here, so "/dev/cu.USBserial" passes.
            return suffix.Contains(USB_MARKER, StringComparison.OrdinalIgnoreCase);
        }
    }
}
