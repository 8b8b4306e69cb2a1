/*
 * Builds 32-bit device addresses from a module and a map address, and reduces a received address
 * to the start of the map block holding it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalroVio.Audio.Protocols.Flexa
{
    public static class Address
    {
        /// <summary>
        /// Module address fills bits 20 and up; e.g. module 2, map 0x100 gives 0x05200100.
        /// </summary>
        public static uint Compute(uint moduleAddress, uint memoryMapAddress)
        {
            return 0x05000000u | (moduleAddress << 20) | memoryMapAddress;
        }

        public static uint ToMapAddress(byte[] completeAddress, out int? presetNum)
        {
            uint completeAddressInt = BitConverter.ToUInt32(completeAddress, 0) & 0x000FFFFF;
            // Every address from 65536 through 96255 collapses to 65536.
            if (completeAddressInt >= 65536
               && completeAddressInt <= 96255)
            {
                completeAddressInt = 65536;
            }

            presetNum = null;

            int[] arraysMinValue = { 4096, 16384, 28672, 40960, 53248 };
            int[] arraysMaxValue = { 13398, 25686, 37974, 50262, 62550 };                              

            for (int i = 0; i < arraysMaxValue.Length; i++)
            {
                // Example: 20000 falls in 16384–25686, so 16384 returns with presetNum 1; the
                // fifth range snaps but leaves presetNum null.
                if (completeAddressInt >= arraysMinValue[i] && completeAddressInt <= arraysMaxValue[i])
                {
                    if (i <= 3)
                        presetNum = i;
                        
                    completeAddressInt = (uint)arraysMinValue[i];
                    break;
                }
            }

            return completeAddressInt;
        }
    }
}
