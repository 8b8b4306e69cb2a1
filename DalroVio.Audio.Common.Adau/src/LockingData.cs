/*
 * Converts between lock switches and a packed byte record, in both directions. The boolean
 * constructor packs a code, a version byte and flag bytes into Data. The bit positions it uses,
 * and how many flags it reads, depend on the version and on where the architecture falls in the
 * AdauBasedConfig order. The byte constructor splits such a record back into Settings, with one
 * Locked or Unlocked entry per bit. Each constructor fills only its own list and sets the other to
 * null.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.Adau
{
    public class LockingData
    {
        /// <summary>
        /// Total record length for each version, header included: version 1 is 3 + 2 flag bytes and
        /// version 2 is 3 + 4; entry 0 is not used.
        /// </summary>
        public static readonly UInt32[] VersionLength = { 0, 5, 7 };
        /// <summary>
        /// Where the locking data (code, then version) starts inside a preset: the protocol's reply
        /// registry reads it at a preset's base + 0xA0.
        /// </summary>
        public const UInt32 OFFSET_VERSION = Addresses.LockingParametersOFFS;
        /// <summary>
        /// Two bytes of code from BitConverter plus one version byte.
        /// </summary>
        private static readonly Int32 DataHeaderBytes = 3;

        public Byte Version { get; private set; }
        public UInt16 Code { get; private set; }
        public List<Byte> Data { get; private set; }
        public List<LockingType> Settings { get; private set; }

        public LockingData(UInt16 lockingCode, Byte version, AdauBasedConfig architecture, params Boolean[] lockingStates)
        {
            Code = lockingCode;
            Version = version;
            Data = new List<Byte>();
            Settings = null;

            // A version other than 1 or 2 leaves Data as an empty list.
            switch(Version)
            {
                case 0x01:
                    Data.AddRange(BitConverter.GetBytes(lockingCode));
                    Data.Add(version);

                    Byte temp = 0;
                    Byte inOutStatus = 0;
                    // lockingStates is read in order; the per-channel flags start after the 4
                    // leading flags, or after 2 when the architecture is ADAU_ARC_1_4 or lower.
                    Int32 boolIndex = 4;

                    temp = Utilities.SetBitFlag(temp, 7, lockingStates[0]);
                    // The comparison uses the enum's underlying values. Later architectures put
                    // three more flags in bits 6 to 4; earlier ones put their one extra flag in
                    // bit 5 and leave bits 6 and 4 clear.
                    if(architecture > AdauBasedConfig.ADAU_ARC_1_4)
                    {
                        temp = Utilities.SetBitFlag(temp, 6, lockingStates[1]);
                        temp = Utilities.SetBitFlag(temp, 5, lockingStates[2]);
                        temp = Utilities.SetBitFlag(temp, 4, lockingStates[3]);
                    }
                    else
                    {
                        temp = Utilities.SetBitFlag(temp, 5, lockingStates[1]);
                        boolIndex = 2;
                    }

                    Int32 ioCountCheck = AdauBasedArchitecture.InputsOutputs[(Int32)architecture].Second;
                    // Each channel takes three flags: one goes to bit 3 - i of temp and two go to
                    // a bit pair of inOutStatus. For example, with a channel count of 2 above
                    // ADAU_ARC_1_4, the call needs 4 + 2 × 3 = 10 flags. Channel 0 fills temp bit
                    // 3 and inOutStatus bits 7 and 6; channel 1 fills temp bit 2 and bits 5 and 4.
                    // A shorter array throws IndexOutOfRangeException.
                    for(Int32 i = 0; i < ioCountCheck; i++)
                    {
                        temp = Utilities.SetBitFlag(temp, 3 - i, lockingStates[boolIndex]);
                        inOutStatus = Utilities.SetBitFlag(inOutStatus, 7 - (i * 2), lockingStates[boolIndex + 1]);
                        inOutStatus = Utilities.SetBitFlag(inOutStatus, 6 - (i * 2), lockingStates[boolIndex + 2]);

                        boolIndex += 3;
                    }

                    Data.Add(temp);
                    Data.Add(inOutStatus);

                    break;
                case 0x02:
                    Data.AddRange(BitConverter.GetBytes(lockingCode));
                    Data.Add(version);

                    Byte temp1 = 0;
                    Byte temp2 = 0;
                    Byte inStatus = 0;
                    Byte outStatus = 0;
                    Int32 boolIndex1 = 4;

                    temp1 = Utilities.SetBitFlag(temp1, 7, lockingStates[0]);
                    if(architecture > AdauBasedConfig.ADAU_ARC_1_4)
                    {
                        temp1 = Utilities.SetBitFlag(temp1, 6, lockingStates[1]);
                        temp1 = Utilities.SetBitFlag(temp1, 5, lockingStates[2]);
                        temp1 = Utilities.SetBitFlag(temp1, 4, lockingStates[3]);
                    }
                    else
                    {
                        temp1 = Utilities.SetBitFlag(temp1, 5, lockingStates[1]);
                        boolIndex1 = 2;
                    }

                    Int32 ioCountCheck1 = AdauBasedArchitecture.InputsOutputs[(Int32)architecture].Second;
                    // Version 2 reads a fourth flag per channel and stores it in inStatus bit 7 -
                    // i, so each channel moves the index forward by 4.
                    for(Int32 i = 0; i < ioCountCheck1; i++)
                    {
                        temp1 = Utilities.SetBitFlag(temp1, 3 - i, lockingStates[boolIndex1]);    //DANTE STATUS
                        temp2 = Utilities.SetBitFlag(temp2, 7 - (i * 2), lockingStates[boolIndex1 + 1]); //UP ENABLE/ROUTING
                        temp2 = Utilities.SetBitFlag(temp2, 6 - (i * 2), lockingStates[boolIndex1 + 2]); //DOWN ENABLE/ROUTING
                        inStatus = Utilities.SetBitFlag(inStatus, 7 - i, lockingStates[boolIndex1 + 3]);  //EXTERNAL STATUS (IN)

                        boolIndex1 += 4;
                    }

                    // After the channel flags come the out-status flags: bit 7 always, bit 6 only
                    // above ADAU_ARC_1_4, then one per channel from bit 5 downward. For example,
                    // with a channel count of 2 above ADAU_ARC_1_4, the call needs 4 + 8 + 2 + 2 =
                    // 16 flags.
                    outStatus = Utilities.SetBitFlag(outStatus, 7, lockingStates[boolIndex1]);          //SMART PAFEN
                    boolIndex1++;

                    if(architecture > AdauBasedConfig.ADAU_ARC_1_4)
                    {
                        outStatus = Utilities.SetBitFlag(outStatus, 6, lockingStates[boolIndex1]);      //BRIDGE STATUS
                        boolIndex1++;
                    }

                    for(Int32 i = 0; i < ioCountCheck1; i++)
                    {
                        outStatus = Utilities.SetBitFlag(outStatus, 5 - i, lockingStates[boolIndex1]);  //EXTERNAL CONTROL IS OUT CHANNEL (EXTERNAL CONTROL IS OUT (IO))
                        boolIndex1++;
                    }

                    Data.Add(temp1);
                    Data.Add(temp2);
                    Data.Add(inStatus);
                    Data.Add(outStatus);

                    break;
                default:
                    break;
            }
        }

        public LockingData(Byte[] lockingBytes)
        {
            Data = null;
            Settings = new List<LockingType>();

            // A record of 3 bytes or fewer leaves Code and Version at zero and Settings empty. A
            // longer record must still hold the full VersionLength bytes for its version, or the
            // reads throw.
            if(lockingBytes.Length > DataHeaderBytes)
            {
                Code = BitConverter.ToUInt16(lockingBytes, 0);
                Version = lockingBytes[2];

                switch(Version)
                {
                    case 0x01:

                        for(Int32 i = DataHeaderBytes; i < VersionLength[1]; i++)
                        {
                            Byte lockingByte = lockingBytes[i];

                            // Bits are read from 7 down to 0, so version 1 yields 16 Settings and
                            // version 2 yields 32. Settings[0] matches lockingStates[0], but later
                            // entries follow bit positions rather than argument order, and bits
                            // that were never set come back as Unlocked.
                            for(Int32 j = 8; j > 0; j--)
                            {
                                Settings.Add(Utilities.GetBitFlag(lockingByte, j - 1) ? LockingType.Locked : LockingType.Unlocked);
                            }
                        }
                        break;
                    case 0x02:

                        for(Int32 i = DataHeaderBytes; i < VersionLength[2]; i++)
                        {
                            Byte lockingByte = lockingBytes[i];

                            for(Int32 j = 8; j > 0; j--)
                            {
                                Settings.Add(Utilities.GetBitFlag(lockingByte, j - 1) ? LockingType.Locked : LockingType.Unlocked);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
