/*
 * Implements device discovery, frame slicing and message translation for the ADAU protocol
 * handler, and fills the static registry that maps request signatures to response handlers.
 * Discovery requests are chosen by the type of link manager: serial, UDP, or neither. Slice finds
 * STX…ETX frames in raw bytes, checks a 'D','0' marker and a checksum, and passes each accepted
 * frame to Translate as a HandleableEntry. Translate unescapes that frame and turns it into either
 * a discovery response or a generic incoming message. Registry keys are hash codes of the id,
 * address and size of one or more fields, and an incoming message's collections are hashed the
 * same way to find its handler.
 */
#nullable disable
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.Helper;
using DalroVio.Audio.Protocols.Adau.Messages;
using DalroVio.Audio.Protocols.Adau.Messages.Incoming;
using DalroVio.Audio.Protocols.Adau.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Abstraction.Serial;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Protocols.Adau
{
    public partial class AdauProtocolHandler : IProtocolHandler
    {
        #region Public Methods

        /// <summary>
        /// Each call creates a new context bound to the given entity.
        /// </summary>
        public ConversionContext CreateConversionContext(RemoteEntity entity)
        {
            return new AdauConversionContext(entity);
        }

        /// <summary>
        /// For serial links the messages are copied into a new array by ToArray. For UDP links the
        /// field's array is returned itself, so the caller shares it. Any other manager gets
        /// m_NoDiscoveryMessages.
        /// </summary>
        public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, Network.Abstraction.LinkManager linkManager)
        {
            if (linkManager is SerialLinkManager)
            {
                return m_DiscoveryMsgsCom.ToArray();
            }

            if (linkManager is UdpLinkManager)
            {
                return m_DiscoveryMessageEth;
            }

            return m_NoDiscoveryMessages;
        }

        /// <summary>
        /// Both requests set MaxRetries to 0 and differ only in their second argument. For any
        /// other kind of manager this returns null, so callers must check for it.
        /// </summary>
        public OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, Network.Abstraction.LinkManager manager)
        {
            if (manager is SerialLinkManager)
            {
                return new GetDiscoveryInfoRequest(entity.ProtocolId, 1, 0)
                {
                    MaxRetries = 0
                };
            }
            if (manager is UdpLinkManager)
            {
                return new GetDiscoveryInfoRequest(entity.ProtocolId, 10101, 0)
                {
                    MaxRetries = 0
                };
            }

            return null;
        }

        /// <summary>
        /// PadLeft makes the protocol id at least two characters long, so "7" becomes "07". The
        /// second argument comes from a Random seeded with the current millisecond, which ranges
        /// from 0 to 999.
        /// </summary>
        public OutgoingMessage GetProbeMessage(RemoteEntity entity, Network.Abstraction.LinkManager manager)
        {
            return new GetDiscoveryInfoRequest(
                entity.ProtocolId.PadLeft(2, '0'),
                new Random(DateTime.Now.Millisecond).Next(),
                0
            );
        }

        /// <summary>
        /// Input shorter than 12 bytes returns null rather than an empty array, so callers must
        /// handle both results.
        /// </summary>
        public HandleableEntry[] Slice(Network.Abstraction.Link from, byte[] buffer, int offset, int count)
        {
            if (count < 12)
            {
                return null;
            }

            var handleableEntries = new List<HandleableEntry>();
            var endIndex = (offset + count);
            // Holds the index of the most recent STX, or -1 while no frame is open.
            var head = -1;
            for (var idx = offset; idx < endIndex; idx++)
            {
                // A later STX replaces the stored start, so an earlier start that was never closed
                // is dropped.
                if (buffer[idx] == 0x02) // STX
                {
                    head = idx;
                    continue;
                }

                if (head != -1 && buffer[idx] == 0x03)   // ETX
                {
                    // The span includes both delimiters. For example, STX at 5 and ETX at 20 gives
                    // 16.
                    var countSan = idx - head + 1;
                    // A span shorter than 12 leaves head unchanged, so a later ETX can still close
                    // the same frame with a longer span.
                    if (countSan >= 12)
                    {
                        // Bytes 4 and 5 after STX must be 'D' and '0'. Because the span is at
                        // least 12, both indices fall inside the frame.
                        if (buffer[head + 4] == 'D' && buffer[head + 4 + 1] == '0')
                        {
                            var unescapedMessage = Utilities.GetUnescapedBuffer(buffer, head, countSan);

                            // The checksum is computed over every unescaped byte except the last
                            // two and must equal the second-to-last byte.
                            if (Utilities.ComputeChecksum(unescapedMessage, unescapedMessage.Length - 2) == unescapedMessage[unescapedMessage.Length - 2])
                            {
                                // The entry keeps the raw, still escaped bytes, so Translate
                                // unescapes them again.
                                handleableEntries.Add(new HandleableEntry(this, buffer, head, countSan));
                            }

                        }

                        // Head is reset after any frame of 12 or more bytes, whether or not it was
                        // accepted, and scanning goes on to look for the next STX.
                        head = -1;
                    }
                }
            }

            // Returns an empty array when no frame passed the checks.
            return handleableEntries.ToArray();
        }

        /// <summary>
        /// Accepts serial managers, and UDP managers that are neither HTTP nor
        /// AnyInterfaceUdpLinkManager.
        /// </summary>
        public bool Supports(Network.Abstraction.LinkManager manager)
        {
            return (manager is SerialLinkManager
                 || (manager is UdpLinkManager
                     && (!(manager is HttpLinkManager) && !(manager is DalroVio.Network.Abstraction.Udp.AnyInterfaceUdpLinkManager))));
        }

        public Network.Messages.IncomingMessage Translate(Network.Abstraction.Link from, HandleableEntry entry)
        {
            var buffer = entry.Data;
            var startIndex = entry.Offset;
            var count = entry.Count;

            // All later offsets are relative to index 0 of this unescaped copy.
            var unescapedBuffer = Utilities.GetUnescapedBuffer(buffer, startIndex, count);


            var operation = GetOperation(unescapedBuffer, 0);
            int? memoryId;
            var address = Address.ToMapAddress(GetSubCommandID(unescapedBuffer, 0, count), out memoryId);

            // 0x52 is ASCII 'R'. A read at mapped address 0 is treated as a discovery reply.
            if (operation == 0x52 && address == 0) //Discovery
            {
                var discoveryResp = new GetDiscoveryInfoResponse(unescapedBuffer, 0, unescapedBuffer.Length);
                // An uninitialized reply on a known link takes the link's id as its unique id.
                // When the vendor string is ignored, ":" and the SourceId are appended, so link
                // "COM3" with source 2 gives "COM3:2" and devices behind one link stay apart.
                if ((!discoveryResp.IsInitialized) && from != null)
                {
                    if (NetworkDiscoveryHelper.ShouldIgnoreVendorString())
                    {
                        discoveryResp.ForceUniqueId(from.UniqueId + ":" + discoveryResp.SourceId);
                    }
                    else
                    {
                        discoveryResp.ForceUniqueId(from.UniqueId);
                    }
                }
                return discoveryResp;
            }

            // Every other frame becomes a BaseIncomingMessage built from the whole unescaped
            // buffer.
            return new BaseIncomingMessage(0, unescapedBuffer, 0, unescapedBuffer.Length);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Each field is rendered as "Id*Address*Size" and the fields are joined with "|", so the
        /// order of the fields changes the key. Only the string's hash is kept, so two different
        /// field lists could share a key.
        /// </summary>
        private static int GetOperationKey(params KeyFields[] keys)
        {
            return keys.ToSequenceString(string.Empty, string.Empty, "|", x => $"{x.Id}*{x.Address}*{x.Size}").GetHashCode();
        }

        /// <summary>
        /// Must render exactly the same format as the KeyFields overload, or lookups for a received
        /// message will not match a registered key.
        /// </summary>
        private static int GetOperationKey(BaseIncomingMessage incomingMessage)
        {
            return incomingMessage.Collections.ToSequenceString(string.Empty, string.Empty, "|", x => $"{x.ID}*{x.Address}*{x.Size}").GetHashCode();
        }

        /// <summary>
        /// Registers entries for device 0 only first, then the same set of entries for each i from
        /// 0 to 3.
        /// </summary>
        private static void InitializeOperationsRegistry()
        {
            m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(0, 0x52000), 15)), HandleGetNameOperation);
            m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(0, 0x5200F), 5)), HandleGetSlotLockingOperation);
            List<KeyFields> keys = new List<KeyFields>()
            {
                new KeyFields('R', Address.Compute(0, 0x100), 16),
                new KeyFields('R', Address.Compute(0, 0x200), 50),
                new KeyFields('R', Address.Compute(0, 0x0), 50),
            };
            m_OperationsRegistry.Add(GetOperationKey(keys.ToArray()), HandleGetDeviceInfoOperation);

            // i is the first argument of Address.Compute in every key registered inside this loop.
            for (byte i = 0; i < 4; i++)
            {
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('C', Address.Compute(i, 0x20000), 0x7800)), HandleCRCFirmwareOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('C', Address.Compute(i, 0xD000), 11870)), HandleCRCPresetOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('C', Address.Compute(i, 0xD000), 11872)), HandleCRCPresetOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('C', Address.Compute(i, 0x1000), 11872)), HandleCRCPresetOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('C', Address.Compute(i, 0x4000), 11872)), HandleCRCPresetOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('C', Address.Compute(i, 0x7000), 11872)), HandleCRCPresetOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('C', Address.Compute(i, 0xA000), 11872)), HandleCRCPresetOperation);

                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x800), 8)), HandleGetBoardSerialOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x51B), 1)), HandleGetCurrentPresetIdOperation);
                // One name key for each preset number 0 to 3: the preset's base address plus 0x82,
                // with size 30.
                for (byte presetNo = 0; presetNo < 4; presetNo++)
                {
                    m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, Addresses.GetPresetAddressByNumber(presetNo) + 0x82), 30)), HandleGetCurrentPresetNameOperation);
                }

                for (byte presetNo = 0; presetNo < 4; presetNo++)
                {
                    m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, Addresses.GetPresetAddressByNumber(presetNo) + 0x265E), 512)), HandleGetCurrentPresetDTOperation);
                }
                keys = new List<KeyFields>()
                {
                    new KeyFields('R', Address.Compute(i, 0x500), 28),
                    new KeyFields('R', Address.Compute(i, 0x700), 1),
                };
                m_OperationsRegistry.Add(GetOperationKey(keys.ToArray()), HandleGetDeviceStatusOperation);

                // A write followed by a read of the same address forms a single combined key for
                // the GPIO handler.
                keys = new List<KeyFields>()
                {
                    new KeyFields('W', Address.Compute(i, 0x51082), 2),
                    new KeyFields('R', Address.Compute(i, 0x51082), 3),
                };
                m_OperationsRegistry.Add(GetOperationKey(keys.ToArray()), HandleGetGpioStatusOperation);

                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x0), 50)), HandleGetDiscoveryStringOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x300), 128)), HandleGetFirmwareInfoOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x700), 1)), HandleGetMuteSwOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x40050), 1)), HandleGetCmdPowerSupplyControlOperation);
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x100), 16)), HandleGetPresetLoadProtectionOperation);

                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x500), 8)), HandleGetVUMeterOperation);

                var presetsAddresses = new uint[] { 0x1000, 0x4000, 0x7000, 0xA000 };
                for (int j = 0; j < presetsAddresses.Count(); j++)
                {
                    var basePresetAddress = Address.Compute(i, presetsAddresses[j]);
                    // The size comes from LockingData.VersionLength[1], cast to ushort.
                    m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', basePresetAddress + 0xA0, (ushort)LockingData.VersionLength[1])), HandleGetLockingParametersOperation);

                    var endAddressPreset = basePresetAddress + 0x2E60;
                    // 0x2E60 is 11872, which is exactly 8 × 1484, so each preset registers eight
                    // chunk keys at offsets 0, 1484, … up to 10388.
                    for (var address = basePresetAddress; address < endAddressPreset; address += 1484)
                    {
                        m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', address, 1484)), HandleGetPresetDataOperation);
                    }
                }

                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0x10000), 1536)), HandleGetAllUiParametersOperation);
                // This is the same address and size as the 'C' preset key above, but registered as
                // a read.
                m_OperationsRegistry.Add(GetOperationKey(new KeyFields('R', Address.Compute(i, 0xD000), 11872)), HandleSetPresetRawDataOperation);
            }
        }

        /// <summary>
        /// Yields one operation built from the module id and the bytes of the first collection, so
        /// the message needs at least one collection.
        /// </summary>
        private static IEnumerable<DalroVio.Entities.Operation> HandleGetAllUiParametersOperation(ConversionContext context, OutgoingMessage outgoingmessage, BaseIncomingMessage msg)
        {
            yield return new UpdateAllUiParameters(msg.ModuleId, msg.Collections[0].GetBytes());
        }

        #endregion Private Methods
    }
}
