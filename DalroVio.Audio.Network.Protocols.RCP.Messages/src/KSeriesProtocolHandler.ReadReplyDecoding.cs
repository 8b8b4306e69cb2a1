/*
 * Turns the reply to a register read into zero or one device-state operation, choosing the decoder
 * by the reply's address. A reply whose size differs from its request becomes a rejection, and
 * decoding stops there. In debug mode the address range checks are skipped and the raw bytes go to
 * a debug-section update. Otherwise the first matching address range decides how the bytes are
 * read: as fixed record layouts, bitmasks, float arrays or parameter collections that decode
 * themselves. Some branches yield null, and an address that matches no range yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.CustomFilter;
using DalroVio.Audio.Common.Operations.DebugSection;
using DalroVio.Audio.Common.Operations.Grouping;
using DalroVio.Audio.Common.Operations.IEC60849;
using DalroVio.Audio.Common.Operations.InputEqualizer;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Operations.GlobalDelay;
using DalroVio.Audio.Common.Operations.PresetLocking;
using DalroVio.Audio.Common.Operations.PresetLocking.KDSP;
using DalroVio.Audio.Common.Operations.UserMemoryManagement;
using DalroVio.Audio.Common.Operations.LoadImpedance;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Network;
using System.Net.NetworkInformation;

namespace DalroVio.Audio.Network.Protocols.RCP
{
    public sealed partial class KSeriesProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// This is an iterator, so none of its code runs until the caller enumerates the result.
        /// Each path yields at most one element, which may be null, so a caller must cope with an
        /// empty sequence and with null elements. The if/else chain tests the ranges in order, and
        /// the first one that matches wins.
        /// </summary>
        static IEnumerable<Operation> YieldOperations(RCPReadParametersCollection responseCollection, RCPReadParametersCollection requestCollection, bool isDebug)
        {
            // A reply is only decoded when it carries exactly as many bytes as were requested. The
            // branches below depend on this, because several of them work out counts from Size
            // rather than from Data.Length.
            if (responseCollection.Size != requestCollection.Size)
            {
                // The message records the address and size of both the request and the response so
                // that the mismatch can be traced. The yield break stops the iterator, so nothing
                // else comes after the rejection.
                yield return new ReportReject($"Read failed (Request: [{requestCollection.Address.ToHexString()}, {requestCollection.Size}], Response: [{responseCollection.Address.ToHexString()}, {responseCollection.Size}])");
                yield break;
            }

            if (isDebug)
            {
                // In debug mode the address itself becomes the debug section identifier, and Data
                // is passed on as it is.
                var protocolOperation = (int)responseCollection.Address;
                yield return new UpdateDebugSection(protocolOperation, responseCollection.Data);
            }
            else if (responseCollection.Address >= 50331648 && responseCollection.Address <= 50528255) // DSP Sections - Input Equalizer Filters
            {
                // Only reads that start on a 64-byte record boundary are decoded. For example, the
                // base plus 130 leaves a remainder of 2, so nothing is yielded.
                if ((responseCollection.Address - 50331648) % 64 != 0)
                    yield break;

                DSPChannelIdentifier channel;
                uint filter;
                // Channel2 starts 65536 bytes above the Channel1 base, which gives Channel1 1024
                // records of 64 bytes. The Channel2 span runs up to 50528255, which is 131072
                // bytes or 2048 records. For example, the address 50397184 + 192 decodes as
                // Channel2, filter 3.
                if (responseCollection.Address >= 50397184)
                {
                    channel = DSPChannelIdentifier.Channel2;
                    filter = (responseCollection.Address - 50397184) / 64;
                }
                else
                {
                    channel = DSPChannelIdentifier.Channel1;
                    filter = (responseCollection.Address - 50331648) / 64;
                }

                // Record layout: type at offset 0, gain at 8, frequency at 12, bandwidth at 16, q
                // at 20, step at 24, slope at 28 and flags at 32. Offset 4 is not read. Data must
                // hold at least 36 bytes, and the fields are read in the machine's byte order.
                uint type = BitConverter.ToUInt32(responseCollection.Data, 0);
                float gain = BitConverter.ToSingle(responseCollection.Data, 8);
                float q = BitConverter.ToSingle(responseCollection.Data, 20);
                float bandwidth = BitConverter.ToSingle(responseCollection.Data, 16);
                float slope = BitConverter.ToSingle(responseCollection.Data, 28);
                float frequency = BitConverter.ToSingle(responseCollection.Data, 12);
                float step = BitConverter.ToSingle(responseCollection.Data, 24);

                int flags = BitConverter.ToInt32(responseCollection.Data, 32);
                // Bit 1 of flags is bell and bit 0 is bypass. For example, flags = 3 sets both,
                // flags = 2 sets only bell, and higher bits are ignored.
                bool bell = ((flags & 2) >> 1) == 1;
                bool bypass = ((flags & 1)) == 1;

                yield return new UpdateFilter(channel, filter, type, 0, bypass, bell, gain, bandwidth, frequency, q, slope, step);
            }
            else if (responseCollection.Address >= 66060908 && responseCollection.Address < 66060921 || responseCollection.Address >= 66061420 && responseCollection.Address < 66061433) // DSP Sections - Input and Output Meters
            {
                DSPChannelIdentifier kDspChannelId;
                // Each channel has a 13-byte meter window: Channel1 covers 66060908 to 66060920
                // and Channel2 covers 66061420 to 66061432. Any start address inside a window
                // selects that channel.
                if (responseCollection.Address >= 66060908 && responseCollection.Address < 66060921)
                {
                    kDspChannelId = DSPChannelIdentifier.Channel1;
                }
                else
                {
                    kDspChannelId = DSPChannelIdentifier.Channel2;
                }

                // Three signed 16-bit values are read, at offsets 0, 10 and 12, so Data needs at
                // least 14 bytes. The current and peak levels are scaled by 0.1 (a raw -123 gives
                // -12.3), while power is passed on unscaled.
                int now = BitConverter.ToInt16(responseCollection.Data, 0);
                int power = BitConverter.ToInt16(responseCollection.Data, 10);
                int peak = BitConverter.ToInt16(responseCollection.Data, 12);

                yield return new Audio.Common.Operations.KDSP.UpdateMeters(kDspChannelId, now * 0.1, peak * 0.1, power);
            }
            else if (responseCollection.Address >= 65011718 && responseCollection.Address < 65027711)  // User Memory Management
            {
                // User memory replies are not decoded here; the address and the raw bytes are
                // handed on together.
                yield return new UpdateUserMemory(responseCollection.Address, responseCollection.Data);
            }
            else if (responseCollection.Address == 58720256 || responseCollection.Address == 58736640) // DSP Sections - Input and Output Enabled Filters
            {
                // Data is a bitmask of enabled filters, read least significant bit first. Bit i of
                // byte k stands for filter id k*8+i. For example, a first byte of 0x05 and a
                // second byte of 0x01 give ids 0, 2 and 8.
                DSPChannelIdentifier channel = responseCollection.Address == 58720256 ? DSPChannelIdentifier.Channel1 : DSPChannelIdentifier.Channel2;
                // The id advances on every bit, whether the bit is set or not, so it always equals
                // the bit's position across the whole buffer. An empty Data still yields an update
                // with an empty list.
                uint fflterId = 0;
                List<uint> enabledFiltersIds = new List<uint>();
                foreach (byte b in responseCollection.Data)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // Filter enabled.
                        if (((b & (byte)Math.Pow(2, i)) / Math.Pow(2, i)) == 1)
                        {
                            enabledFiltersIds.Add(fflterId);
                        }

                        // Get next filter Id
                        fflterId++;
                    }
                }
                yield return new UpdateEnabledFilters(channel, enabledFiltersIds);
            }
            else if ((responseCollection.Address >= 55574528 && responseCollection.Address <= 55576575) ||
                (responseCollection.Address >= 55582720 && responseCollection.Address <= 55584767))  // Input and Output frquency array 
            {
                // The four curve arrays (frequency, module, phase, variance) each take 2048 bytes,
                // placed one after another. The Channel2 arrays sit 8192 bytes above the Channel1
                // arrays.
                IList<float> data = new List<float>();
                ChannelIdentifier channel;
                if (responseCollection.Address >= 55574528 && responseCollection.Address <= 55576575)
                {
                    channel = ChannelIdentifier.Channel1;
                }
                else
                {
                    channel = ChannelIdentifier.Channel2;
                }

                // Data is split into consecutive 4-byte floats, so its length must be a multiple
                // of 4. A 2048-byte read gives 512 values.
                for (int i = 0; i < responseCollection.Data.Length; i += 4)
                {
                    data.Add(BitConverter.ToSingle(responseCollection.Data, i));
                }

                yield return new UpdateFrequencyArray(channel, data);
            }
            else if ((responseCollection.Address >= 55576576 && responseCollection.Address <= 55578623) ||
                (responseCollection.Address >= 55584768 && responseCollection.Address <= 55586815))  // Input and Output module impedance array 
            {
                // This is the second of the four 2048-byte arrays for each channel, and it is
                // decoded the same way as the frequency array.
                IList<float> data = new List<float>();
                ChannelIdentifier channel;
                if (responseCollection.Address >= 55576576 && responseCollection.Address <= 55578623)
                {
                    channel = ChannelIdentifier.Channel1;
                }
                else
                {
                    channel = ChannelIdentifier.Channel2;
                }

                // Each 4 bytes become one float, in order. The channel is the only position
                // information passed on with the list.
                for (int i = 0; i < responseCollection.Data.Length; i += 4)
                {
                    data.Add(BitConverter.ToSingle(responseCollection.Data, i));
                }

                yield return new UpdateModuleArray(channel, data);
            }
            else if ((responseCollection.Address >= 55578624 && responseCollection.Address <= 55580671) ||
                (responseCollection.Address >= 55586816 && responseCollection.Address <= 55588863))  // Input and Output phase array 
            {
                // This is the third 2048-byte array for each channel. The channel is chosen by
                // which of the two ranges holds the address.
                IList<float> data = new List<float>();
                ChannelIdentifier channel;
                if (responseCollection.Address >= 55578624 && responseCollection.Address <= 55580671)
                {
                    channel = ChannelIdentifier.Channel1;
                }
                else
                {
                    channel = ChannelIdentifier.Channel2;
                }

                // Each 4 bytes become one float, in order, as in the other array branches.
                for (int i = 0; i < responseCollection.Data.Length; i += 4)
                {
                    data.Add(BitConverter.ToSingle(responseCollection.Data, i));
                }

                yield return new UpdatePhaseArray(channel, data);
            }
            else if ((responseCollection.Address >= 55580672 && responseCollection.Address <= 55582719) ||
                (responseCollection.Address >= 55588864 && responseCollection.Address <= 55590911))  // Input and Output variance array 
            {
                // This is the fourth 2048-byte array for each channel. The Channel2 range starts
                // 8192 bytes above the Channel1 range.
                IList<float> data = new List<float>();
                ChannelIdentifier channel;
                if (responseCollection.Address >= 55580672 && responseCollection.Address <= 55582719)
                {
                    channel = ChannelIdentifier.Channel1;
                }
                else
                {
                    channel = ChannelIdentifier.Channel2;
                }

                // Each 4 bytes become one float, in order, as in the other array branches.
                for (int i = 0; i < responseCollection.Data.Length; i += 4)
                {
                    data.Add(BitConverter.ToSingle(responseCollection.Data, i));
                }

                yield return new UpdateVarianceArray(channel, data);
            }
            else if (responseCollection.Address == 16777216)  // Locking
            {
                // The collection decodes itself from the whole reply. Its Decode result is not
                // checked here, so the update is yielded whatever Decode returns.
                var generalLockingParametersCollection = new GeneralLockingParametersCollection();
                generalLockingParametersCollection.Decode(responseCollection.Data, 0, responseCollection.Data.Length, out _);
                yield return new UpdateGeneralLocking(generalLockingParametersCollection);
            }
            else if (responseCollection.Address == 33554432 || responseCollection.Address == 33554688)  // Locking
            {
                // Channel locking blocks are 256 bytes apart: 33554432 belongs to Channel1 and
                // 33554688 to Channel2.
                var channel = responseCollection.Address == 33554432 ? ChannelIdentifier.Channel1 : ChannelIdentifier.Channel2;
                var channelLockingParametersCollection = new ChannelLockingParametersCollection();
                channelLockingParametersCollection.Decode(responseCollection.Data, 0, responseCollection.Data.Length, out _);
                yield return new UpdateChannelLocking(channel, channelLockingParametersCollection);
            }
            else if (responseCollection.Address == 33619968)  // Locking
            {
                // The common locking block is decoded the same way, and again the Decode result
                // does not change what is yielded.
                var commonLockingParametersCollection = new CommonLockingParametersCollection();
                commonLockingParametersCollection.Decode(responseCollection.Data, 0, responseCollection.Data.Length, out _);
                yield return new UpdateCommonLocking(commonLockingParametersCollection);
            }
            else if ((responseCollection.Address >= 54526208 && responseCollection.Address <= 54526223) ||
                (responseCollection.Address >= 54530304 && responseCollection.Address <= 54530319))  // Input equalizer gain
            {
                // Each channel has a 16-byte gain window. Any start address inside it selects the
                // channel, and the gain is always read from offset 0 of Data.
                DSPChannelIdentifier kDspChannelId;
                if (responseCollection.Address >= 54526208 && responseCollection.Address <= 54526223)
                {
                    kDspChannelId = DSPChannelIdentifier.Channel1;
                }
                else
                {
                    kDspChannelId = DSPChannelIdentifier.Channel2;
                }

                float gain = BitConverter.ToSingle(responseCollection.Data, 0);
                yield return new UpdateGain(kDspChannelId, gain);
            }
            else if ((responseCollection.Address >= 54525952 && responseCollection.Address <= 54525967) ||
                (responseCollection.Address >= 54530048 && responseCollection.Address <= 54530063))  // Input equalizer delay
            {
                DSPChannelIdentifier kDspChannelId;
                if (responseCollection.Address >= 54525952 && responseCollection.Address <= 54525967)
                {
                    kDspChannelId = DSPChannelIdentifier.Channel1;
                }
                else
                {
                    kDspChannelId = DSPChannelIdentifier.Channel2;
                }

                // The device reports delay as signed whole microseconds, and this is converted to
                // seconds. For example, 2500 gives 0.0025.
                int microseconds = BitConverter.ToInt32(responseCollection.Data, 0);
                var sec = 0.000001 * microseconds;
                yield return new UpdateDelay(kDspChannelId, sec);
            }
            else if ((responseCollection.Address >= 54526464 && responseCollection.Address <= 54526479 && responseCollection.Address + responseCollection.Size - 1 <= 54526479) ||
                (responseCollection.Address >= 54530560 && responseCollection.Address <= 54530575 && responseCollection.Address + responseCollection.Size - 1 <= 54530575))  // Input equalizer custom filter parameters
            {
                DSPChannelIdentifier kDspChannelId;
                if (responseCollection.Address <= 54526475)
                {
                    kDspChannelId = DSPChannelIdentifier.Channel1;
                }
                else
                {
                    kDspChannelId = DSPChannelIdentifier.Channel2;
                }

                // Layout: a 32-bit changing flag at offset 0, the destination index at 4, the
                // locking type at 8, and an optional sampling rate at 12.
                bool changing = BitConverter.ToInt32(responseCollection.Data, 0).ToBoolean();
                int destinationIndex = BitConverter.ToInt32(responseCollection.Data, 4);
                // The cast to byte keeps only the low 8 bits of the 32-bit value. For example, a
                // raw value of 0x101 becomes locking type 1.
                LockingType lockingType = (LockingType)(byte)BitConverter.ToInt32(responseCollection.Data, 8);
                SamplingRate samplingRate = 0;
                // A reply of 12 bytes or fewer carries no sampling rate, so it stays 0.
                if (responseCollection.Data.Length > 12)
                {
                    samplingRate = (SamplingRate)BitConverter.ToUInt32(responseCollection.Data, 12);
                }

                yield return new UpdateCustomFilterParameters(kDspChannelId, changing, destinationIndex, lockingType, samplingRate);
            }
            else if ((responseCollection.Address >= 56623104 && responseCollection.Address <= 56639487 && responseCollection.Address + responseCollection.Size - 1 <= 56639487) ||
                (responseCollection.Address >= 56639488 && responseCollection.Address <= 56655871 && responseCollection.Address + responseCollection.Size - 1 <= 56655871))  // Input equalizer custom filter taps
            {
                // Each channel's tap region is 16384 bytes, which holds 4096 single-precision
                // taps. The Channel2 region begins right after the Channel1 region.
                DSPChannelIdentifier kDspChannelId;
                uint m;
                if (responseCollection.Address <= 56639487)
                {
                    kDspChannelId = DSPChannelIdentifier.Channel1;
                    m = 56623104;
                }
                else
                {
                    kDspChannelId = DSPChannelIdentifier.Channel2;
                    m = 56639488;
                }

                // The tap index comes from the byte offset into the region. For example, the
                // address 56623104 + 40 is Channel1, tap 10.
                int index = (int)(responseCollection.Address - m) / 4;
                // The count uses Size, which the check at the top makes equal to the requested
                // size, and whole 4-byte taps only. Size 6 gives 1 tap, and Size below 4 yields
                // nothing.
                int count = responseCollection.Size / 4;
                if (count <= 0)
                    yield break;


                var taps = new double[count];
                for (int i = 0; i < count; i++)
                {
                    // Each float tap is widened to double.
                    taps[i] = BitConverter.ToSingle(responseCollection.Data, i * 4);
                }

                yield return new UpdateCustomFilterTaps(kDspChannelId, index, taps);
            }
            else if (responseCollection.Address == 16777243 && responseCollection.Size == 2)  // KFRONT baseValues
            {
                // Each byte packs one channel's values: bit 7 is mute and the low 7 bits are
                // attenuation. ANDing with -129 clears only bit 7. For example, 0x85 gives
                // attenuation 5 with mute set.
                short outputAttenuationCh1 = (short)(responseCollection.Data[0] & -129);
                bool muteCh1 = (responseCollection.Data[0] & 0x80) == 128;
                short outputAttenuationCh2 = (short)(responseCollection.Data[1] & -129);
                bool muteCh2 = (responseCollection.Data[1] & 0x80) == 128;
                yield return new UpdateBaseValues(outputAttenuationCh1, muteCh1, outputAttenuationCh2, muteCh2);
            }
            else if (responseCollection.Address >= 65536 && responseCollection.Address <= 68659) // KFRONT Control Groups
            {
                // 65536 and 67098 are the per-channel group header reads. Every other address in
                // this range is read according to the reply size: 67 bytes for one group record,
                // 128 bytes for one group filters record.
                if (responseCollection.Address == 65536 || responseCollection.Address == 67098)
                {
                    GroupsParametersCollection groupsParametersCollection = new GroupsParametersCollection();
                    if (groupsParametersCollection.Decode(responseCollection.Data, 0, responseCollection.Data.Length, out _))
                    {
                        // The update is only produced when the collection decodes successfully. A
                        // failed Decode becomes a rejection carrying both request and response.
                        yield return new UpdateGroupsData((responseCollection.Address == 65536) ? ChannelIdentifier.Channel1 : ChannelIdentifier.Channel2, groupsParametersCollection);
                    }
                    else
                    {
                        yield return new ReportReject("Read operation not recognized (Request: [" + requestCollection.Address.ToHexString() + ", " + requestCollection.Size + "], Response: [" + responseCollection.Address.ToHexString() + ", " + responseCollection.Size + "])");
                    }
                }
                else if (responseCollection.Size == 67)
                {
                    ChannelIdentifier channelId;
                    uint groupBaseAddress;
                    if (responseCollection.Address < 67100)
                    {
                        channelId = ChannelIdentifier.Channel1;
                        groupBaseAddress = 65538u;
                    }
                    else
                    {
                        channelId = ChannelIdentifier.Channel2;
                        groupBaseAddress = 67100u;
                    }
                    // The group id is the number of 67-byte records above the channel's record
                    // base. For example, 65538 + 2*67 = 65672 is Channel1, group 2. Channel2
                    // records start at 67100.
                    ushort sourceGroupId = (ushort)((responseCollection.Address - groupBaseAddress) / 67);
                    GroupParametersCollection groupParametersCollection = new GroupParametersCollection();
                    if (groupParametersCollection.Decode(responseCollection.Data, 0, responseCollection.Data.Length, out _))
                    {
                        yield return new UpdateBaseGroupData(channelId, sourceGroupId, groupParametersCollection);
                    }
                    else
                    {
                        yield return new ReportReject("Read operation not recognized (Request: [" + requestCollection.Address.ToHexString() + ", " + requestCollection.Size + "], Response: [" + responseCollection.Address.ToHexString() + ", " + responseCollection.Size + "])");
                    }
                }
                else if (responseCollection.Size == 128)
                {
                    ChannelIdentifier channelId;
                    uint groupFiltersBaseAddress;
                    if (responseCollection.Address < 67167)
                    {
                        channelId = ChannelIdentifier.Channel1;
                        groupFiltersBaseAddress = 65605u;
                    }
                    else
                    {
                        channelId = ChannelIdentifier.Channel2;
                        groupFiltersBaseAddress = 67167u;
                    }
                    // Group filter records are 128 bytes long, counted from 65605 for Channel1 and
                    // from 67167 for Channel2. For example, 65605 + 3*128 = 65989 is Channel1,
                    // group 3.
                    ushort sourceGroupId = (ushort)((responseCollection.Address - groupFiltersBaseAddress) / 128);
                    GroupFiltersParametersCollection groupFiltersParametersCollection = new GroupFiltersParametersCollection();
                    if (groupFiltersParametersCollection.Decode(responseCollection.Data, 0, responseCollection.Data.Length, out _))
                    {
                        yield return new UpdateGroupFiltersData(channelId, sourceGroupId, groupFiltersParametersCollection);
                    }
                    else
                    {
                        yield return new ReportReject("Read operation not recognized (Request: [" + requestCollection.Address.ToHexString() + ", " + requestCollection.Size + "], Response: [" + responseCollection.Address.ToHexString() + ", " + responseCollection.Size + "])");
                    }
                }
                else
                {
                    // Any other size inside the group range yields a null element rather than a
                    // rejection.
                    yield return null;
                }
            }
            else if ((responseCollection.Address >= 65011712 && responseCollection.Address <= 65011714 && responseCollection.Address + responseCollection.Size - 1 <= 65011714) ||
                (responseCollection.Address >= 65011715 && responseCollection.Address <= 65011717 && responseCollection.Address + responseCollection.Size - 1 <= 65011717))  // KDSP layers modes
            {
                // Each channel has a 3-byte window, and the whole read must fit inside it.
                // Addresses below 65011715 belong to Channel1.
                var dspChannelId = responseCollection.Address < 65011715
                    ? DSPChannelIdentifier.Channel1
                    : DSPChannelIdentifier.Channel2;

                yield return new UpdateLayersModes(dspChannelId, responseCollection.Data.ToArray<LayerMode>());
            }
            else if ((responseCollection.Address >= 33554442 && responseCollection.Address <= 33554471 && responseCollection.Address + responseCollection.Size - 1 <= 33554471) ||
                (responseCollection.Address >= 33554698 && responseCollection.Address <= 33554727 && responseCollection.Address + responseCollection.Size - 1 <= 33554727))  // KDSP IEC-60849
            {
                // Each channel has a 30-byte block, and the Channel2 block sits 256 bytes above
                // the Channel1 block. The whole read must fit inside one block.
                var dspChannelId = responseCollection.Address < 33554698
                    ? DSPChannelIdentifier.Channel1
                    : DSPChannelIdentifier.Channel2;
                var iec60849ParametersCollection = new IEC60849ParametersCollection();

                // A read that lies entirely within the 2-byte slot at offset 22 of the block is a
                // global delay and not an IEC parameter.
                if (responseCollection.Address >= 33554464 && responseCollection.Address <= 33554465 && responseCollection.Address + responseCollection.Size - 1 <= 33554465
                    || responseCollection.Address >= 33554720 && responseCollection.Address <= 33554721 && responseCollection.Address + responseCollection.Size - 1 <= 33554721)
                {
                    // The unsigned 16-bit raw value is scaled by 0.0001. For example, 250 gives
                    // 0.025.
                    yield return new UpdateGlobalDelay(dspChannelId, BitConverter.ToUInt16(responseCollection.Data, 0) * 0.0001);
                }
                else if (iec60849ParametersCollection.Decode(responseCollection.Data, 0, responseCollection.Data.Length, out _))
                {
                    yield return new UpdateParameters(dspChannelId, iec60849ParametersCollection);
                }
                else
                {
                    yield return null;
                }
            }
            else if ((responseCollection.Address >= 57671960 && responseCollection.Address <= 57671991 &&
                responseCollection.Address + responseCollection.Size - 1 <= 57671991) ||
                (responseCollection.Address >= 57671992 && responseCollection.Address <= 57672023 &&
                responseCollection.Address + responseCollection.Size - 1 <= 57672023))  // Input end Output OnBoardMonitor	
            {
                // Each channel has a 32-byte block of four reading/flag pairs at 8-byte steps. All
                // 32 bytes are read, so Data must hold the full block.
                DSPChannelIdentifier kDspChannelId = responseCollection.Address < 57671992
                    ? DSPChannelIdentifier.Channel1
                    : DSPChannelIdentifier.Channel2;
                // The square root of 2 is computed once and used for both the second and the third
                // reading. The first reading is multiplied by 7.8, and the fourth is passed on
                // unscaled.
                var sqrt2 = Math.Sqrt(2);
                yield return new UpdateReadings(kDspChannelId,
                    BitConverter.ToSingle(responseCollection.Data, 0) * 7.8,
                    BitConverter.ToInt32(responseCollection.Data, 4).ToBoolean(),
                    BitConverter.ToSingle(responseCollection.Data, 8) / sqrt2,
                    BitConverter.ToInt32(responseCollection.Data, 12).ToBoolean(),
                    BitConverter.ToSingle(responseCollection.Data, 16) / sqrt2,
                    BitConverter.ToInt32(responseCollection.Data, 20).ToBoolean(),
                    BitConverter.ToSingle(responseCollection.Data, 24),
                    BitConverter.ToInt32(responseCollection.Data, 28).ToBoolean());
            }
        }
    }
}
