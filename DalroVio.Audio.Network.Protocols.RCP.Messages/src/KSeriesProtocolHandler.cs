/*
 * Turns high-level audio commands into RCP register reads and writes for K-series devices. Each
 * static handler casts the generic Command to its concrete type. It then picks a device address
 * from the channel, slot, shelf or filter index and yields one or more outgoing messages addressed
 * to the entity's ProtocolId. Single transfers are wrapped in GenericRCPRequest, and bulk
 * transfers go through the GenerateWriteMessages and GenerateReadMessages helpers. No state is
 * shared between handlers. Handlers written as iterators do nothing, not even the cast, until the
 * caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Commands.DebugSection;
using DalroVio.Audio.Common.Commands.Grouping;
using DalroVio.Audio.Common.Commands.KAESOP;
using DalroVio.Audio.Common.Commands.LoadImpedance;
using DalroVio.Audio.Common.Commands.UserMemoryManagement;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KAESOP;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming;
using DalroVio.Audio.Common.Filters.Enums;
using DualRaisedCosineShelfIdentifier = DalroVio.Audio.Common.Filters.Enums.DualRaisedCosineShelfIdentifier;

namespace DalroVio.Audio.Network.Protocols.RCP
{
    public sealed partial class KSeriesProtocolHandler : IProtocolHandler
    {
        private static IEnumerable<OutgoingMessage> SetKAESOParametersCommandHandler(RemoteEntity entity, Command command)
        {
            // A command of the wrong type throws InvalidCastException here, but only once the
            // sequence is enumerated, because this method is an iterator.
            var cmd = (SetParameters)command;

            yield return new SetParametersCommandRequest(entity.ProtocolId, cmd.Parameters);
        }

        private static IEnumerable<OutgoingMessage> CopyFirmwareBlockCommandHandler(RemoteEntity entity, Command command)
        {
            var cmd = (CopyFirmwareBlock)command;

            // Block address and block bytes go into a single request; any splitting of large
            // blocks is left to the caller.
            yield return new CopyFirmwareCommandRequest(entity.ProtocolId, cmd.BlockAddress, cmd.FirmwareBlock);
        }

        private static IEnumerable<OutgoingMessage> WriteFirmwareCommandHandler(RemoteEntity entity, Command command)
        {
            var cmd = (WriteFirmware)command;

            // Only the total size and checksum are sent here; the firmware bytes themselves travel
            // in the separate copy-block requests.
            yield return new WriteFirmwareCommandRequest(entity.ProtocolId, cmd.TotalSize, cmd.CheckSum);
        }

        private static IEnumerable<OutgoingMessage> SetDebugSectionCommandHandler(RemoteEntity entity, Command command)
        {
            var cmd = (SetDebugSection)command;

            // The debug section is addressed from base 0 plus the command's offset, so the offset
            // is effectively the absolute address. Unlike the iterator handlers, this method casts
            // eagerly and fails as soon as it is called.
            return GenerateWriteMessages(int.MaxValue, entity.ProtocolId, 0x00, cmd.Offset, cmd.Data);
        }

        private static IEnumerable<OutgoingMessage> GetDebugSectionCommandHandler(RemoteEntity entity, Command command)
        {
            var cmd = (GetDebugSection)command;

            // Mirrors the debug write: base 0 plus the offset, with int.MaxValue as the leading
            // argument to the helper, as in the write path.
            return GenerateReadMessages(int.MaxValue, entity.ProtocolId, 0x00, cmd.Offset, cmd.Size);
        }

        private static IEnumerable<OutgoingMessage> SetCustomFilterCommandHandler(RemoteEntity entity, Command command)
        {
            var request=(Audio.Common.Commands.CustomFilter.SetCustomFilter)command;
            uint enableAddress, lockingAddress, tapsCountAddress, sampleRateAddress, tapsBaseAddress;
            // Analog and non-analog channels use the same register layout, 0x1000 apart for the
            // parameters and 0x4000 apart for the tap arrays.
            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                enableAddress = 0x03400200;
                lockingAddress = 0x03400208;
                tapsCountAddress = 0x03400204;
                sampleRateAddress = 0x0340020C;
                tapsBaseAddress = 0x03600000;
            }
            else
            {
                enableAddress = 0x03401200;
                lockingAddress = 0x03401208;
                tapsCountAddress = 0x03401204;
                sampleRateAddress = 0x0340120C;
                tapsBaseAddress = 0x03604000;
            }

            // Stays null unless taps are supplied, so an empty or null tap array leaves both the
            // tap memory and the stored tap count untouched.
            int? numberOfTaps = null;
            if (request.Taps != null && request.Taps.Length>0)
            {
                var taps = new float[request.Taps.Length];
                // Taps are narrowed to single precision before serialisation, so each tap occupies
                // 4 bytes in device memory.
                for(int x = 0; x < taps.Length; x++) { taps[x] = (float)request.Taps[x]; }
                var b = taps.ToByteArray();
                // Tap data is yielded before the parameter request, so the new count, enable and
                // sample rate reach the device only after the taps have been written.
                foreach(var message in GenerateWriteMessages(entity.ProtocolId, tapsBaseAddress, 0, b))
                {
                    yield return message;
                }
                numberOfTaps = request.Taps.Length;
            }
            var parameters = new List<RCPWriteParametersCollection>();
            if (numberOfTaps.HasValue)
            {
                // BitConverter.GetBytes gives 4 bytes in machine byte order, matching the 4-byte
                // spacing of the registers at +0x200, +0x204, +0x208 and +0x20C.
                parameters.Add(new RCPWriteParametersCollection(tapsCountAddress, BitConverter.GetBytes(numberOfTaps.Value)));
            }
            if (request.IsEnabled.HasValue)
            {
                parameters.Add(new RCPWriteParametersCollection(enableAddress, BitConverter.GetBytes((int)request.IsEnabled.Value.ToByte())));
            }
            if (request.Locking.HasValue)
            {
                parameters.Add(new RCPWriteParametersCollection(lockingAddress, BitConverter.GetBytes((int)request.Locking.Value)));
            }
            if (request.SampleRate.HasValue)
            {
                parameters.Add(new RCPWriteParametersCollection(sampleRateAddress, BitConverter.GetBytes((uint)request.SampleRate.Value)));
            }
            // All present settings go into a single combined request; if none were given and there
            // were no taps, the handler yields nothing.
            if (parameters.Count>0)
            {
                yield return new GenericRCPRequest(entity.ProtocolId, parameters.ToArray());
            }
        }

        private static IEnumerable<OutgoingMessage> GetCustomFilterParametersCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (Audio.Common.Commands.CustomFilter.GetCustomFilterParameters)command;
            uint baseAddress;
            ushort size;
            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                baseAddress = 0x03400200;
                // The read spans enable, tap count and locking, plus the sample rate if requested.
                // Example: with sample rate, 0x0340020F - 0x03400200 + 1 = 16 bytes; without it,
                // 0x0B - 0x00 + 1 = 12 bytes.
                size = (ushort)((request.GetSampleRate ? 0x0340020F : 0x0340020B) - 0x03400200 + 1);
            }
            else
            {
                baseAddress = 0x03401200;
                size = (ushort)((request.GetSampleRate ? 0x0340120F : 0x0340120B) - 0x03401200 + 1);
            }
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPReadParametersCollection(baseAddress, size));
        }

        private static IEnumerable<OutgoingMessage> GetCustomFilterTapsCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (Audio.Common.Commands.CustomFilter.GetCustomFilterTaps)command;
            uint address, maxAddress;
            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                address = 0x03600000;
                // The end address is clamped to the end of the channel's tap region: 0x4000 bytes,
                // or 4096 four-byte taps.
                maxAddress = Math.Min((uint)(address + 4 * request.TapsCount), 0x03604000);
            }
            else
            {
                address = 0x03604000;
                maxAddress = Math.Min((uint)(address + 4 * request.TapsCount), 0x03608000);
            }
            // The offset is applied after the clamp, so size counts only the taps from Offset to
            // the end. Example: analog, TapsCount 100, Offset 10 gives max 0x03600190, start
            // 0x03600028, size 0x168 = 360 bytes = 90 taps.
            address += 4 * (uint)request.Offset;
            ushort size = (ushort)(maxAddress - address);
            return GenerateReadMessages(entity.ProtocolId, address, 0x00, size);
        }

        private static IEnumerable<OutgoingMessage> GetCustomFilterTapsCRCCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (Audio.Common.Commands.CustomFilter.GetCustomFilterTapsCRC)command;
            // The CRC always starts at the first tap and covers TapsCount * 4 bytes, truncated to
            // ushort.
            uint address = (uint)(request.Channel == DSPChannelIdentifier.Analog ? 0x03600000 : 0x03604000);
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPReadCRCParametersCollection(address, (ushort)(request.TapsCount * 4)));
        }
        private static IEnumerable<OutgoingMessage> GetGroupsParametersCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (GetGroupsData)command;
            uint address;
            ushort size;
            // Each channel's group block begins with a 2-byte header. Channels other than A and B
            // yield no message at all.
            if (request.Channel == ChannelIdentifier.ChannelA) { address = 0x00010000; size = 2; } else if (request.Channel == ChannelIdentifier.ChannelB) { address = 0x0001061A; size = 2; } else { yield break; }
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPReadParametersCollection(address, size));
        }

        private static IEnumerable<OutgoingMessage> SetGroupsParametersCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetGroupsData)command;
            uint address;
            // Writes the encoded header at the same address the get handler reads; the length
            // comes from Encode() and is not checked here.
            if (request.Channel == ChannelIdentifier.ChannelA) { address = 0x00010000; } else if (request.Channel == ChannelIdentifier.ChannelB) { address = 0x0001061A; } else { yield break; }
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPWriteParametersCollection(address, request.Parameters.Encode()));
        }
        private static IEnumerable<OutgoingMessage> GetBaseGroupDataCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (GetBaseGroupData)command;
            // Slot records are 195 bytes long and follow the 2-byte header: 67 bytes of base data
            // at +0x02, then 128 bytes of filter data at +0x45. ChannelB's block starts 0x61A = 2
            // + 8 * 195 bytes after ChannelA's, which is exactly eight slots.
            uint address = (uint)(request.Slot * 195);
            if (request.Channel == ChannelIdentifier.ChannelA) { address += 0x00010002; } else if (request.Channel == ChannelIdentifier.ChannelB) { address += 0x0001061C; } else { yield break; }
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPReadParametersCollection(address, 67));
        }

        private static IEnumerable<OutgoingMessage> GetGroupFiltersDataCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (GetGroupFiltersData)command;
            uint address = (uint)(request.Slot * 195);
            // The filter part starts 67 bytes after the base part (0x45 = 0x02 + 67). Example:
            // ChannelB, slot 3 adds 585 = 0x249, giving 0x0001065F + 0x249 = 0x000108A8.
            if (request.Channel == ChannelIdentifier.ChannelA) { address += 0x00010045; } else if (request.Channel == ChannelIdentifier.ChannelB) { address += 0x0001065F; } else { yield break; }
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPReadParametersCollection(address, 128));
        }

        private static IEnumerable<OutgoingMessage> SetBaseGroupDataCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetBaseGroupData)command;
            uint address = (uint)(request.Slot * 195);
            if (request.Channel == ChannelIdentifier.ChannelA) { address += 0x00010002; } else if (request.Channel == ChannelIdentifier.ChannelB) { address += 0x0001061C; } else { yield break; }
            // Uses the same slot arithmetic as GetBaseGroupDataCommandHandler; the length of the
            // encoded parameters is not checked against the 67-byte record.
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPWriteParametersCollection(address, request.Parameters.Encode()));
        }

        private static IEnumerable<OutgoingMessage> SetGroupFiltersDataCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetGroupFiltersData)command;
            uint address = (uint)(request.Slot * 195);
            if (request.Channel == ChannelIdentifier.ChannelA) { address += 0x00010045; } else if (request.Channel == ChannelIdentifier.ChannelB) { address += 0x0001065F; } else { yield break; }
            // Uses the same address as GetGroupFiltersDataCommandHandler; nothing limits the
            // encoded data to the 128-byte filter area.
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPWriteParametersCollection(address, request.Parameters.Encode()));
        }

        private static IEnumerable<OutgoingMessage> SetUserMemoryCommandHandler(RemoteEntity entity, Command command)
        {
            var cmd = (SetUserMemory)command;

            // User memory starts at 0x03E00006, and the command's offset is passed separately to
            // the helper, which applies it to that base.
            return GenerateWriteMessages(entity.ProtocolId, 0x03E00006, cmd.Offset, cmd.Data);
        }

        private static IEnumerable<OutgoingMessage> GetUserMemoryCommandHandler(RemoteEntity entity, Command command)
        {
            var cmd = (GetUserMemory)command;

            return GenerateReadMessages(entity.ProtocolId, 0x03E00006, cmd.Offset, cmd.Size);
        }
        private static IEnumerable<OutgoingMessage> GetUserMemoryCRCCommandHandler(RemoteEntity entity, Command command)
        {
            var start_request = (GetUserMemoryCRC)command;
            // Here the offset is added to the base directly, so the CRC covers Size bytes starting
            // at the same location that GetUserMemory reads from.
            var request = new RCPReadCRCParametersCollection(0x03E00006 + start_request.Offset, start_request.Size);
            yield return new GenericRCPRequest(entity.ProtocolId, request);
        }

        private static IEnumerable<OutgoingMessage> SetInputEqFilterFreqCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetFilterFrequency)command;
            uint address;
            uint param_size;
            // Input EQ filters are 0x40-byte records, indexed by FilterId, at 0x03000000 for
            // analog and 0x03010000 otherwise. Within a record, shelf A frequency sits at +0x08
            // and shelf B frequency at +0x14.
            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                address = (uint)(request.ShelfID == DualRaisedCosineShelfIdentifier.ShelfA ? 0x03000008 : 0x03000014);
                param_size = 0x40;
            }
            else
            {
                address = (uint)(request.ShelfID == DualRaisedCosineShelfIdentifier.ShelfA ? 0x03010008 : 0x03010014);
                param_size = 0x40;
            }
            // Example: non-analog, shelf B, filter 2 gives 0x03010014 + 2 * 0x40 = 0x03010094.
            address += param_size * request.FilterId;
            using var buffer = new System.IO.MemoryStream();
            // The width of the written value follows from the type of Freq through the stream
            // Write extension; the register address fixes only where it starts.
            buffer.Write(request.Freq);
            var pars = new RCPWriteParametersCollection(address, buffer.ToArray());
            yield return new GenericRCPRequest(entity.ProtocolId, pars);
        }

        private static IEnumerable<OutgoingMessage> SetInputEqFilterSlopeCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetFilterSlope)command;
            uint address;
            uint param_size;
            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                // Slope sits at +0x10 for shelf A and +0x1C for shelf B, completing the per-shelf
                // triple of frequency, gain and slope, 12 bytes apart between shelves.
                address = (uint)(request.ShelfID == DualRaisedCosineShelfIdentifier.ShelfA ? 0x03000010 : 0x0300001C);
                param_size = 0x40;
            }
            else
            {
                address = (uint)(request.ShelfID == DualRaisedCosineShelfIdentifier.ShelfA ? 0x03010010 : 0x0301001C);
                param_size = 0x40;
            }
            address += param_size * request.FilterId;
            using var buffer = new System.IO.MemoryStream();
            buffer.Write(request.Slope);
            var pars = new RCPWriteParametersCollection(address, buffer.ToArray());
            yield return new GenericRCPRequest(entity.ProtocolId, pars);
        }

        private static IEnumerable<OutgoingMessage> SetInputEqFilterEnableCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetFilterEnable)command;
            uint address;
            uint param_size;

            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                // The enable word sits at +0x20 in each filter record and is shared by both
                // shelves, which is why ShelfID is not consulted.
                address = 0x03000020;
                param_size = 0x40;
            }
            else
            {
                address = 0x03010020;
                param_size = 0x40;
            }
            address += param_size * request.FilterId;
            // Enable is written as the int 3 and disable as 1, not as 1 and 0.
            var enable = request.Enable ? 3 : 1;
            RCPWriteParametersCollection pars;
            using (var buffer = new System.IO.MemoryStream())
            {
                buffer.Write(enable);
                pars = new RCPWriteParametersCollection(address, buffer.ToArray());
            }
            yield return new GenericRCPRequest(entity.ProtocolId, pars);
        }

        private static IEnumerable<OutgoingMessage> SetInputEqFilterGainCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetFilterGain)command;
            uint address;
            uint param_size;
            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                // Gain sits at +0x0C for shelf A and +0x18 for shelf B, between that shelf's
                // frequency and slope.
                address = (uint)(request.ShelfID == DualRaisedCosineShelfIdentifier.ShelfA ? 0x0300000C : 0x03000018);
                param_size = 0x40;
            }
            else
            {
                address = (uint)(request.ShelfID == DualRaisedCosineShelfIdentifier.ShelfA ? 0x0301000C : 0x03010018);
                param_size = 0x40;
            }
            address += param_size * request.FilterId;
            using var buffer = new System.IO.MemoryStream();
            buffer.Write(request.Gain);
            var pars = new RCPWriteParametersCollection(address, buffer.ToArray());
            yield return new GenericRCPRequest(entity.ProtocolId, pars);
        }

        private static IEnumerable<OutgoingMessage> SetInputEqFilterTypeCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetFilterType)command;
            uint address;
            uint param_size;

            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                // The filter type is the first field of the record (+0x00), so the base address
                // plus FilterId * 0x40 is used unchanged.
                address = 0x03000000;
                param_size = 0x40;
            }
            else
            {
                address = 0x03010000;
                param_size = 0x40;
            }
            address += param_size * request.FilterId;
            using var buffer = new System.IO.MemoryStream();
            buffer.Write(request.Type);
            var pars = new RCPWriteParametersCollection(address, buffer.ToArray());
            yield return new GenericRCPRequest(entity.ProtocolId, pars);
        }
        private static IEnumerable<OutgoingMessage> SetInputEqLayersModesCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (SetLayersModes)command;
            // Mode1 and Mode2 are written back to back in a single request starting at +0x690 of
            // the channel's EQ area.
            uint address = (uint)(request.Channel == DSPChannelIdentifier.Analog ? 0x03000690 : 0x03010690);
            using var buffer = new System.IO.MemoryStream();
            buffer.Write(request.Mode1);
            buffer.Write(request.Mode2);
            var pars = new RCPWriteParametersCollection(address, buffer.ToArray());
            yield return new GenericRCPRequest(entity.ProtocolId, pars);
        }

        private static IEnumerable<OutgoingMessage> RemoveInputEqFilterCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (RemoveFilter)command;
            // Removal reuses the full filter write with every numeric field zeroed and both flags
            // false, so a removed filter produces exactly the same register traffic as setting
            // those values.
            var c = new SetFilter(request.Channel, request.FilterId, 0, 0, 0, 0, 0, 0, 0, 0, false, false);
            return SetInputEqFilterCommandHandler(entity, c);
        }
        private static IEnumerable<OutgoingMessage> RemoveInputEqFiltersCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (RemoveFilters)command;
            // Each identifier expands lazily, in order, into its own removal messages; an empty
            // list yields nothing and a duplicate id is simply written twice.
            foreach (var filter_id in request.FilterIdentifiers)
            {
                var rcc = new RemoveFilter(request.Channel, filter_id);
                foreach (var msg in RemoveInputEqFilterCommandHandler(entity, rcc))
                {
                    yield return msg;
                }
            }
        }

        private static IEnumerable<OutgoingMessage> GetInputEqFilterCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (GetFilter)command;
            uint address;
            uint param_size;
            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                address = 0x03000000;
                param_size = 0x40;
            }
            else
            {
                address = 0x03010000;
                param_size = 0x40;
            }
            address += param_size * request.FilterId;
            // Reads 9 four-byte words, +0x00 through +0x23, which covers the type, both shelves'
            // frequency, gain and slope, and the enable word at +0x20.
            var pars = new RCPReadParametersCollection(address, 4 * 9);
            yield return new GenericRCPRequest(entity.ProtocolId, pars);
        }

        private static IEnumerable<OutgoingMessage> GetInputEqEnabledFiltersCommandHandler(RemoteEntity entity, Command command)
        {
            var request = (GetEnabledFilters)command;
            uint address;
            if (request.Channel == DSPChannelIdentifier.Analog)
            {
                address = 0x03000560;
            }
            else
            {
                address = 0x03010560;
            }
            // A 32-byte block at +0x560 of the channel's EQ area, read as a single request.
            var pars = new RCPReadParametersCollection(address, 4 * 8);
            yield return new GenericRCPRequest(entity.ProtocolId, pars);
        }

        private static IEnumerable<OutgoingMessage> GetLoadImpedanceFrequencyArrayCommandHandler(RemoteEntity entity, Command command)
        {
            const int array_size = 128;
            var request = (GetFrequencyArray)command;
            uint startAddress = (uint)(request.Channel == DSPChannelIdentifier.Analog ? 0x03500000 : 0x03502000);
            // The 128-entry array of 4-byte values is read in 32-entry chunks: (128 * 4) / (32 *
            // 4) = 4 requests. Each reads 128 bytes at start + i * 128, so the analog read covers
            // 0x03500000 to 0x035001FF.
            for (uint i = 0; i < (array_size * 4) / (32 * 4); i++)
            {
                var pars = new RCPReadParametersCollection(startAddress + (i * 4 * 32), 4 * 32);
                yield return new GenericRCPRequest(entity.ProtocolId, pars);
            }
        }
    }
}
