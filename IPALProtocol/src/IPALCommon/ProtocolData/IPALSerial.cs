/*
 * GenerateSerial returns 12 lowercase hex characters cut from a new Guid after its hyphens are
 * removed. IsValid only checks for at least six characters.
 */
using System;

namespace IPALCommon.ProtocolData
{
    public static class IPALSerial
    {
        public static string GenerateSerial()
        {
            string id = Guid.NewGuid().ToString("D").Replace("-", "").Substring(9, 12);
            return id;
        }

        public static bool IsValid(string serial)
        {
            bool isValid = serial.Length >= 6;
            return isValid;
        }
    }
}
