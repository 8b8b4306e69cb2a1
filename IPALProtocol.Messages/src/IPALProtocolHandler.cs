using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Network.Abstraction.Serial;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using IPALCommon.ProtocolData;
using IPALProtocol.Commands;
using IPALProtocol.Interfaces;
using IPALProtocol.Messages;
using IPALProtocol.Messages.Incoming;
using IPALProtocol.Messages.Maps;
using IPALProtocol.Messages.Outgoing;
using IPALProtocol.Operations;

namespace IPALProtocol
{
    /// <summary>
    /// IPAL protocol: frames are STX, two-digit address, message id, payload, checksum and ETX, with
    /// reserved bytes escaped. Commands become IPAL messages (DSP parameter commands through
    /// IPALCommandToMessageMap); replies become the IPALProtocol operations.
    /// </summary>
    public class IPALProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Addresses are sent as two decimal digits, so a bus holds the ids 0 to 99.
        /// </summary>
        private const int ADDRESS_COUNT = 100;

        public string Name => "IPAL protocol handler";

        public int Version => 2;

        public bool Supports(LinkManager manager)
        {
            return manager is SerialLinkManager ||
                   (manager is UdpLinkManager && !(manager is HttpLinkManager));
        }

        public ConversionContext CreateConversionContext(RemoteEntity entity)
        {
            return new ConversionContext(entity);
        }

        /// <summary>
        /// The device address is the sender id its messages carry (RemoteEntity.ProtocolId).
        /// </summary>
        private static bool tryGetDestinationId(RemoteEntity entity, out byte destinationId)
        {
            destinationId = 0;
            return entity != null && byte.TryParse(entity.ProtocolId, out destinationId);
        }

        public IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command)
        {
            if (!tryGetDestinationId(context?.RemoteEntity, out byte destinationId))
                return null;

            var message = createMessage(command, destinationId);
            return message == null ? null : new[] { message };
        }

        private static OutgoingMessage createMessage(Command command, byte destinationId)
        {
            switch (command)
            {
                case CommandVisitable visitable:
                    return visitable.Accept(IPALCommandToMessageMap.Default, destinationId) as OutgoingMessage;
                case GetInfoCommand _:
                    return new GetInfoMessage(destinationId);
                case GetMetersCommand _:
                    return new GetMetersMessage(destinationId);
                case GetStatusCommand _:
                    return new GetStatusMessage(destinationId);
                case GetDSPAllParamsCommand getAll:
                    return new DSPGetAllParameters(destinationId, getAll.Type);
                case SetDSPAllParamsChannelCommand setChannel:
                    return new DSPSetAllParametersChannel(destinationId, setChannel.Parameters);
                case SetDSPAllParamsEqualizerCommand setEqualizer:
                    return new DSPSetAllParametersEqualizer(destinationId, setEqualizer.Parameters);
                case SetDSPAllParamsLimiterCommand setLimiter:
                    return new DSPSetAllParametersLimiter(destinationId, setLimiter.Parameters);
                case BaseGetSpareAreaCommand getSpare:
                    return new ReadSpareAreaMessage(destinationId, getSpare.Address, getSpare.Size);
                case BaseSetSpareAreaCommand setSpare:
                    return new WriteSpareAreaMessage(destinationId, setSpare.Address, setSpare.Size, setSpare.GetByteValue());
                case SetVendorStringCommand vendor:
                    return new SetVendorStringMessage(destinationId, Encoding.ASCII.GetBytes(vendor.VendorString ?? string.Empty));
                case FirmwareDSPTransferBlockCommand block:
                    return new TransferFirmware(destinationId, block.Address, block.Size, block.Data);
                case FirmwareDSPFinalizeCommand finalize:
                    return new FinalizeFirmware(destinationId, finalize.TotalSize, finalize.FirmwareCKS);
                default:
                    return null;
            }
        }

        public IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            if (!(incomingMessage is BaseIncomingMessage))
                yield break;

            if (!incomingMessage.IsValid)
            {
                yield return new ReportReject("Invalid response");
                yield break;
            }

            switch (incomingMessage)
            {
                case GetSpareAreaReply spare:
                    var operation = createSpareAreaOperation(spare.Address);
                    if (operation != null && operation.DecodeData(spare.Data))
                        yield return operation;
                    else
                        yield return new ReportReject("Invalid spare area " + spare.Address);
                    break;
                case SetSpareAreaReply _:
                case SetSerialReply _:
                case SetVendorStringReply _:
                    yield return new ReportAccept();
                    break;
                case DSPGetAllParamsChannelReply channel:
                    yield return new DSPAllParametersChannelOperation(channel.Data);
                    break;
                case DSPGetAllParamsLimiterReply limiter:
                    yield return new DSPAllParametersLimiterOperation(limiter.Data);
                    break;
                case DSPGetAllParamsEqualizerReply equalizer:
                    yield return new DSPAllParametersEqualizerOperation(equalizer.Data);
                    break;
                case DSPGetParamReply _:
                case DSPSetParamReply _:
                    // The parameter asked for is the request's: the operations map visits it with the reply.
                    foreach (var mapped in (outgoingMessage as ParamMessageVisitable)?.map(IPALMessageToOperationsMap.Default, incomingMessage)
                        ?? new Operation[] { new ReportReject("Response not supported") })
                        yield return mapped;
                    break;
                case DSPSetAllParamsReply setAll:
                    yield return setAll.GetError ? new ReportReject("Set failed") : new ReportAccept();
                    break;
                case UpdateFwReply update:
                    yield return update.GetError ? new ReportReject("Firmware update failed") : new ReportAccept();
                    break;

                default:
                    yield return new ReportReject("Response not supported");
                    break;
            }
        }

        /// <summary>
        /// The operation that reads the spare-area field starting at the address.
        /// </summary>
        private static BaseGetSpareAreaOperation createSpareAreaOperation(short address)
        {
            switch ((IPALParameters.SpareArea)address)
            {
                case IPALParameters.SpareArea.SpareAreaValidation:
                    return new GetSpareAreaValidationHeaderOperation();
                case IPALParameters.SpareArea.AmplifierName:
                    return new GetNameOperation();
                case IPALParameters.SpareArea.LockingPassword:
                    return new GetLockingPasswordOperation();
                case IPALParameters.SpareArea.CurrentPresetName:
                    return new GetCurrentPresetNameOperation();
                case IPALParameters.SpareArea.PresetModified:
                    return new GetPresetModifiedOperation();
                case IPALParameters.SpareArea.DisableDpcWarinings:
                    return new GetDisableDpcWarningsOperation();
                default:
                    return null;
            }
        }

        public IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries)
        {
            if (entries == null)
                return Enumerable.Empty<Operation>();

            return entries.SelectMany(entry => Convert(context, entry.OutgoingMessage, entry.IncomingMessage));
        }

        public OutgoingMessage GetDiscoveryMessage(RemoteEntity entity, LinkManager manager)
        {
            if (!Supports(manager) || !tryGetDestinationId(entity, out byte destinationId))
                return null;

            return new GetInfoMessage(destinationId);
        }

        /// <summary>
        /// An info request to every address, sent once each (no retries): only the devices on the
        /// bus answer.
        /// </summary>
        public OutgoingMessage[] GetDiscoveryMessages(ProtocolManager protocolManager, LinkManager manager)
        {
            if (!Supports(manager))
                return new OutgoingMessage[0];

            return Enumerable.Range(0, ADDRESS_COUNT)
                .Select(id => (OutgoingMessage)new GetInfoMessage((byte)id, 0))
                .ToArray();
        }

        public OutgoingMessage GetProbeMessage(RemoteEntity entity, LinkManager manager)
        {
            return GetDiscoveryMessage(entity, manager);
        }

        /// <summary>
        /// Finds each STX..ETX frame, unescapes it and keeps it when it is long enough and its
        /// checksum matches.
        /// </summary>
        public HandleableEntry[] Slice(Link link, byte[] buffer, int offset, int count)
        {
            var entries = new List<HandleableEntry>();
            var end = offset + count;

            for (var start = Array.IndexOf(buffer, Constants.STX, offset, count); start >= 0 && start < end;)
            {
                var stop = Array.IndexOf(buffer, Constants.ETX, start, end - start);
                if (stop < 0)
                    break;

                var length = stop - start + 1;
                var frame = EscapeUtil.GetUnescapedBuffer(buffer, start, length);
                if (frame.Length >= Constants.MINIMUM_RESPONSE_BYTE_SIZE &&
                    IPALCrc.ComputeChecksum(frame, frame.Length - 2) == frame[frame.Length - 2])
                {
                    entries.Add(new UnescapedHandleableEntry(this, buffer, start, length, frame));
                }

                start = stop + 1 < end ? Array.IndexOf(buffer, Constants.STX, stop + 1, end - stop - 1) : -1;
            }

            return entries.ToArray();
        }

        /// <summary>
        /// Picks the reply class from the message id; DSP replies (SUBCMD) by the DSP command they
        /// echo and, for get-all replies, by the tag of the block.
        /// </summary>
        public IncomingMessage Translate(Link link, HandleableEntry entry)
        {
            var frame = (entry as UnescapedHandleableEntry)?.Data ?? entry.Data.Skip(entry.Offset).Take(entry.Count).ToArray();
            if (frame.Length < Constants.MINIMUM_RESPONSE_BYTE_SIZE)
                return null;

            switch (frame[Constants.CMD_OFFSET_BYTE])
            {
                case IPALMsgID.SPARE_READ:
                    return new GetSpareAreaReply(frame, 0, frame.Length);
                case IPALMsgID.SPARE_WRITE:
                    return new SetSpareAreaReply(frame, 0, frame.Length);
                case IPALMsgID.SERIAL_WRITE:
                    return new SetSerialReply(frame, 0, frame.Length);
                case IPALMsgID.VENDORSTRING_WRITE:
                    return new SetVendorStringReply(frame, 0, frame.Length);
                case IPALMsgID.SUBCMD:
                    return translateDspReply(frame);
                default:
                    return null;
            }
        }

        private static IncomingMessage translateDspReply(byte[] frame)
        {
            if (frame.Length < Constants.MINIMUM_SUBCMD_RESPONSE_BYTE_SIZE)
                return null;

            // The single-parameter, set-all and firmware replies, which the DSP requests and the operations map expect.
            switch (frame[Constants.SUBCMD_OFFSET_BYTE])
            {
                case IPALDspMsgID.GET_DSPPARMS:
                    return new DSPGetParamReply(frame, 0, frame.Length);
                case IPALDspMsgID.SET_DSPPARMS:
                    return new DSPSetParamReply(frame, 0, frame.Length);
                case IPALDspMsgID.SET_ALLDSPPARMS:
                    return new DSPSetAllParamsReply(frame, 0, frame.Length);
                case IPALDspMsgID.UPDATE_FW:
                    return new UpdateFwReply(frame, 0, frame.Length);
                case IPALDspMsgID.GET_ALLDSPPARMS:
                    break;
                default:
                    return null;
            }


            switch (BitConverter.ToUInt16(frame, Constants.SUBCMD_OFFSET_BYTE + 1))
            {
                case Constants.GETALL_PARAM_CHANNEL_REPLY_TAG:
                    return new DSPGetAllParamsChannelReply(frame, 0, frame.Length);
                case Constants.GETALL_PARAM_LIMITER_REPLY_TAG:
                    return new DSPGetAllParamsLimiterReply(frame, 0, frame.Length);
                case Constants.GETALL_PARAM_EQUALIZER_REPLY_TAG:
                    return new DSPGetAllParamsEqualizerReply(frame, 0, frame.Length);
                default:
                    return null;
            }
        }
    }
}
