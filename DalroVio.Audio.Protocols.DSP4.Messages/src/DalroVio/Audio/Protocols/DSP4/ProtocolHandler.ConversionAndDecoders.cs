using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Messages;

namespace DalroVio.Audio.Protocols.DSP4
{
    /// <summary>
    /// The handler's conversion entry points and the decoders its message registry names: a reply
    /// is keyed by its collections (type, address and size, as MemoryArea.Identifier writes them)
    /// and decoded by the callback registered for that memory area.
    /// </summary>
    public partial class ProtocolHandler : IProtocolHandler
    {
        #region Conversion

        /// <summary>
        /// Looks the command up by its exact runtime type; a command with no entry yields null.
        /// </summary>
        public IEnumerable<OutgoingMessage> Convert(ConversionContext context, Command command)
        {
            if (!m_CommandsRegistry.TryGetValue(command.GetType(), out var callback))
            {
                return null;
            }

            return callback(context, command);
        }

        /// <summary>
        /// Checks the reply against its request and turns it into operations (IncomingHandler).
        /// </summary>
        public IEnumerable<Operation> Convert(ConversionContext context, OutgoingMessage outgoingMessage, IncomingMessage incomingMessage)
        {
            return IncomingHandler(context, outgoingMessage, incomingMessage);
        }

        public IEnumerable<Operation> Convert(ConversionContext context, params ConversionEntry[] entries)
        {
            if (entries == null)
            {
                return Enumerable.Empty<Operation>();
            }

            return entries.SelectMany(entry => Convert(context, entry.OutgoingMessage, entry.IncomingMessage) ?? Enumerable.Empty<Operation>());
        }

        public ConversionContext CreateConversionContext(RemoteEntity entity)
        {
            return new ConversionContext(entity);
        }

        /// <summary>
        /// Decodes the frame generically first. The discovery reply is the one carrying the four base
        /// areas; a reply to a registered memory area is decoded again by that area's callback; any
        /// other reply (a write or erase acknowledge, an unknown area) stays generic, so the
        /// reply check can still accept or reject it. An undecodable frame comes back invalid.
        /// </summary>
        public IncomingMessage Translate(Link link, HandleableEntry entry)
        {
            var message = new BaseIncomingMessage(entry.Data, entry.Offset, entry.Count);
            if (!message.IsValid)
            {
                return message;
            }

            if (message.MessageId == BASE_IDENTIFIERS)
            {
                return new Messages.Incoming.Read.DiscoveryInfoResponse(entry.Data, entry.Offset, entry.Count);
            }

            if (m_MessagesRegistry.TryGetValue(message.MessageId, out var callback))
            {
                return callback(entry.Data, entry.Offset, entry.Count);
            }

            return message;
        }

        #endregion

        #region Decoders

        private static IncomingMessage GetDeviceNameResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.GetNameResponse(buffer, offset, count);
        }

        private static IncomingMessage GetSourceLockingResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Locking.GetSourceLockingResponse(buffer, offset, count);
        }

        private static IncomingMessage GetOutputEqLockingResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Locking.GetOutputEqLockingResponse(buffer, offset, count);
        }

        private static IncomingMessage GetChannelLockingResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Locking.GetChannelLockingResponse(buffer, offset, count);
        }

        private static IncomingMessage GetPreOutputEqualizerFiltersCollectionResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.PreOutput.PreOutputParametricFilterResponse(buffer, offset, count);
        }

        private static IncomingMessage GetSpecificPresetResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.SpecificPresetResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGetGroupStructResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.GetGroupStructResponse(buffer, offset, count);
        }

        private static IncomingMessage GetAccelerometerResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.AccelerometerDataResponse(buffer, offset, count);
        }

        private static IncomingMessage GetSerialResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.SerialResponse(buffer, offset, count);
        }

        private static IncomingMessage GetFirmwareInfoResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.FirmwareInfoResponse(buffer, offset, count);
        }

        private static IncomingMessage GetUserAreaPresetHeaderResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.UserAreaPresetHeaderResponse(buffer, offset, count);
        }

        private static IncomingMessage GetPresetListResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.PresetListResponse(buffer, offset, count);
        }

        private static IncomingMessage GetInputPlayingResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.InputPlayingResponse(buffer, offset, count);
        }

        private static IncomingMessage GetMacAddressResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.MacAddressResponse(buffer, offset, count);
        }

        private static IncomingMessage GetNetworkParametersDataResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.NetworkParametersDataResponse(buffer, offset, count);
        }

        private static IncomingMessage GetNetworkParametersCrcResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.CRC.NetworkParametersCrcResponse(buffer, offset, count);
        }

        private static IncomingMessage GetUserSpareAreaPresetCrcResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.CRC.UserSpareAreaPresetCrcResponse(buffer, offset, count);
        }

        private static IncomingMessage GetStatusResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.StatusResponse(buffer, offset, count);
        }

        private static IncomingMessage GetMetersResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.MetersResponse(buffer, offset, count);
        }

        private static IncomingMessage GetPreOutEqDelayResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.PreOutEqDelayResponse(buffer, offset, count);
        }

        private static IncomingMessage GetSettingsResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.SettingsResponse(buffer, offset, count);
        }

        private static IncomingMessage GetPresetResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.GetPresetAreaResponse(buffer, offset, count);
        }

        private static IncomingMessage GetInputGainResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Input.GainResponse(buffer, offset, count);
        }

        private static IncomingMessage GetInputDelayResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Input.DelayResponse(buffer, offset, count);
        }

        private static IncomingMessage GetInputMuteAndPolarityResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Input.InputMuteAndPolarityResponse(buffer, offset, count);
        }

        private static IncomingMessage GetLiveImpedanceSamplesCountResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.LiveImpedance.LiveImpedanceNumberOfSampleResponse(buffer, offset, count);
        }

        private static IncomingMessage GetMeanImpedanceResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.LiveImpedance.MeanImpedanceResponse(buffer, offset, count);
        }

        private static IncomingMessage GetSystemParametersDataResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.SystemParametersDataResponse(buffer, offset, count);
        }

        private static IncomingMessage GetSystemParametersCrcResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.CRC.SystemParametersCrcResponse(buffer, offset, count);
        }

        private static IncomingMessage GetInputEnableProcessingResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Input.InputEnableProcessingResponse(buffer, offset, count);
        }

        private static IncomingMessage GetLayerModesResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Input.LayerModesResponse(buffer, offset, count);
        }

        private static IncomingMessage GetPreOutEqCustomFilterResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.PreOutEqCustomFilterParametersResponse(buffer, offset, count);
        }

        private static IncomingMessage GetPreOutEqGainResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.PreOutEqGainResponse(buffer, offset, count);
        }

        private static IncomingMessage GetPreOutEqMuteAndPolarityResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.PreOutEqMuteAndPolarityResponse(buffer, offset, count);
        }

        private static IncomingMessage GetInputEqualizerFilterResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Input.FilterResponse(buffer, offset, count);
        }

        private static IncomingMessage GetGroupFiltersResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Group.GroupFiltersResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetChannelGainResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.ChannelGainResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetPeakLimiterResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.PeakLimiterResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetPowerLimiterResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.PowerLimiterResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetOutputDampingValuesResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.OutputDampingValuesResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetParametricFilterResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.ParametricFilterResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetCrossoverFilterResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.CrossoverFilterResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetMuteAndPolarityResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.MuteAndPolarityResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetCustomFilterResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.CustomFilterParametersResponse(buffer, offset, count);
        }

        private static IncomingMessage OutputChannelGetChannelDelayResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.ChannelDelayResponse(buffer, offset, count);
        }

        private static IncomingMessage LimiterResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.Output.Channel.Limiter.GetLimiterResponse(buffer, offset, count);
        }

        private static IncomingMessage CustomerSpareAreaResponse(byte[] buffer, int offset, int count)
        {
            return new Messages.Incoming.Read.CustomerSpare.CustomerSpareAreaResponse(buffer, offset, count);
        }
        #endregion
    }
}
