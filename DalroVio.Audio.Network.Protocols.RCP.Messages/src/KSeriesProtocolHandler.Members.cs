using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;
using KAESOPCommands = DalroVio.Audio.Common.Commands.KAESOP;
using KAESOPRequests = DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KAESOP;
using KAESOPResponses = DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KAESOP;
using KDSPCommands = DalroVio.Audio.Common.Commands.KDSP;
using KDSPRequests = DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KDSP;
using KDSPResponses = DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KDSP;
using KFRONTCommands = DalroVio.Audio.Common.Commands.KFRONT;
using KFRONTRequests = DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;
using KFRONTResponses = DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.KFRONT;

namespace DalroVio.Audio.Network.Protocols.RCP
{
    /// <summary>
    /// The registries the other parts fill and read, their filling, and the command and message
    /// handlers they register.
    /// </summary>
    public sealed partial class KSeriesProtocolHandler
    {
        #region Registries

        private static readonly Dictionary<Type, OutgoingHandlerCallback> m_CommandsRegistry = new Dictionary<Type, OutgoingHandlerCallback>();
        private static readonly Dictionary<Type, IncomingHandlerCallback> m_OperationsRegistry = new Dictionary<Type, IncomingHandlerCallback>();
        private static readonly Dictionary<byte, DataHandlerCallback> m_MessagesRegistry = new Dictionary<byte, DataHandlerCallback>();

        /// <summary>
        /// Keyed by the inner board id (KFRONT 0, KAESOP 2, KDSP 3), then by the forwarded command id.
        /// </summary>
        private static readonly Dictionary<byte, Dictionary<byte, DataHandlerCallback>> m_InnerComponentsRegistry = new Dictionary<byte, Dictionary<byte, DataHandlerCallback>>();
        private static readonly Dictionary<byte, DataHandlerCallback> m_KFRONTSubcommandsRegistry = new Dictionary<byte, DataHandlerCallback>();
        private static readonly Dictionary<byte, DataHandlerCallback> m_KAESOPSubcommandsRegistry = new Dictionary<byte, DataHandlerCallback>();

        /// <summary>
        /// The registries <see cref="AddCustomHandler"/> reaches by <see cref="RegistriesEnum"/>.
        /// </summary>
        private static readonly Dictionary<RegistriesEnum, IDictionary> m_registries;

        /// <summary>
        /// The serial sweep addresses 01 to 99; UDP asks every device at once with "FF", as the QD
        /// handler does.
        /// </summary>
        private static readonly OutgoingMessage[] m_SerialDiscoveryMessages;
        private static readonly OutgoingMessage[] m_UdpDiscoveryMessages;
        private static readonly OutgoingMessage[] m_NoDiscoveryMessages = new OutgoingMessage[0];

        /// <summary>
        /// The registries are static, so they are filled once. The inner component tables are
        /// created before the initializers that fill them.
        /// </summary>
        static KSeriesProtocolHandler()
        {
            InitializeCommandsRegistry();
            InitializeOperationsRegistry();
            InitializeMessagesRegistry();
            InitializeInnerComponentsRegistry();
            InitializeKAESOPMessagesRegistry();
            InitializeKDSPMessagesRegistry();
            InitializeKFRONTCommandsRegistry();
            InitializeKFRONTSubcommandsRegistry();
            InitializeKAESOPSubcommandsRegistry();

            m_registries = new Dictionary<RegistriesEnum, IDictionary>
            {
                { RegistriesEnum.commands, m_CommandsRegistry },
                { RegistriesEnum.operations, m_OperationsRegistry },
                { RegistriesEnum.messages, m_MessagesRegistry },
                { RegistriesEnum.KFRONTCommands, m_InnerComponentsRegistry[0] },
                { RegistriesEnum.KFRONTSubcommands, m_KFRONTSubcommandsRegistry },
                { RegistriesEnum.KAESOPMessages, m_InnerComponentsRegistry[2] },
                { RegistriesEnum.KAESOPSubcommands, m_KAESOPSubcommandsRegistry },
                { RegistriesEnum.KDSPMessages, m_InnerComponentsRegistry[3] },
                { RegistriesEnum.innerComponents, m_InnerComponentsRegistry }
            };

            var discoveryMessages = new List<OutgoingMessage>();
            for (var index = 1; index < 100; index++)
            {
                discoveryMessages.Add(new GetInformationRequest(index.ToString().PadLeft(2, '0')) { MaxRetries = 0 });
            }

            m_SerialDiscoveryMessages = discoveryMessages.ToArray();
            m_UdpDiscoveryMessages = new OutgoingMessage[] { new GetInformationRequest("FF") { MaxRetries = 0 } };
        }

        #endregion

        #region Memory transfers

        /// <summary>
        /// Bytes one RCP read or write carries at most; longer transfers are split at consecutive
        /// addresses, as the other RCP handlers do.
        /// </summary>
        private const int MAX_TRANSFER_SIZE = 100;

        private static IEnumerable<OutgoingMessage> GenerateWriteMessages(string destinationId, uint baseAddress, uint offset, byte[] data)
        {
            return GenerateWriteMessages(null, destinationId, baseAddress, offset, data);
        }

        /// <summary>
        /// Splits data into writes of at most MAX_TRANSFER_SIZE bytes from baseAddress + offset. A
        /// tag of int.MaxValue sends them on the debug channel.
        /// </summary>
        private static IEnumerable<OutgoingMessage> GenerateWriteMessages(int? tag, string destinationId, uint baseAddress, uint offset, byte[] data)
        {
            var startAddress = baseAddress + offset;
            for (var cursor = 0; cursor < data.Length; cursor += MAX_TRANSFER_SIZE)
            {
                var chunk = new byte[Math.Min(MAX_TRANSFER_SIZE, data.Length - cursor)];
                Buffer.BlockCopy(data, cursor, chunk, 0, chunk.Length);
                yield return new GenericRCPRequest(tag, destinationId, new RCPWriteParametersCollection(startAddress + (uint)cursor, chunk));
            }
        }

        private static IEnumerable<OutgoingMessage> GenerateReadMessages(string destinationId, uint baseAddress, uint offset, ushort size)
        {
            return GenerateReadMessages(null, destinationId, baseAddress, offset, size);
        }

        /// <summary>
        /// Splits a read of size bytes from baseAddress + offset into reads of at most
        /// MAX_TRANSFER_SIZE bytes.
        /// </summary>
        private static IEnumerable<OutgoingMessage> GenerateReadMessages(int? tag, string destinationId, uint baseAddress, uint offset, ushort size)
        {
            var startAddress = baseAddress + offset;
            for (var cursor = 0; cursor < size; cursor += MAX_TRANSFER_SIZE)
            {
                yield return new GenericRCPRequest(tag, destinationId, new RCPReadParametersCollection(startAddress + (uint)cursor, (ushort)Math.Min(MAX_TRANSFER_SIZE, size - cursor)));
            }
        }

        private static IEnumerable<Operation> ProcessReadParametersCollection(RCPReadParametersCollection requestCollection, RCPReadParametersCollection responseCollection, bool isDebug)
        {
            return YieldOperations(responseCollection, requestCollection, isDebug);
        }

        #endregion

        #region Commands

        // Device units of the KDSP parameters, the same the KDSP parameter collections convert with.
        private const double FROM_DB_GAIN_CONVERSION_FACTOR = 10.0;
        private const double FROM_SECONDS_EQ_DELAY_CONVERSION_FACTOR = 1000000.0;
        private const double FROM_SECONDS_AUX_DELAY_CONVERSION_FACTOR = 1000.0;
        private const double FROM_SECONDS_MAIN_DELAY_CONVERSION_FACTOR = 1000.0;
        private const double FROM_OHM_DAMPING_FACTOR_CONVERSION_FACTOR = 10.0;
        private const double FROM_SECONDS_LIMITER_CONVERSION_FACTOR = 1000.0;
        private const double FROM_DBDEC_SLOPE_CONVERSION_FACTOR = 100.0;
        private const double FROM_Q_CONVERSION_FACTOR = 10.0;

        /// <summary>
        /// The KFRONT base values: channel 1 then channel 2, one byte each, the attenuation in bits
        /// 0-6 and the mute in bit 7 (the layout the read decoder takes apart).
        /// </summary>
        private const uint KFRONT_BASE_VALUES_ADDRESS = 0x0100001B;

        /// <summary>
        /// The KDSP meters of each channel: the level now, the power and the peak in 14 bytes.
        /// </summary>
        private const uint KDSP_METERS_CHANNEL1_ADDRESS = 0x03F0006C;
        private const uint KDSP_METERS_CHANNEL2_ADDRESS = 0x03F0026C;
        private const ushort KDSP_METERS_SIZE = 14;

        private static IEnumerable<OutgoingMessage> GetInformationCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new GetInformationRequest(entity.ProtocolId) { MaxRetries = 0 };
        }

        private static IEnumerable<OutgoingMessage> GetStatusCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new GetStatusRequest(entity.ProtocolId);
        }

        /// <summary>
        /// The K series sends the attenuation as its size in dB, the negated value the status reply
        /// reports back.
        /// </summary>
        private static IEnumerable<OutgoingMessage> SetChannelOutputAttenuationCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (SetChannelOutputAttenuation)command;
            yield return new SetChannelOutputAttenuationRequest(entity.ProtocolId, converted.Channel, (byte)Math.Round(-converted.OutputAttenuation));
        }

        private static IEnumerable<OutgoingMessage> SetOnOffCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new SetDeviceOnOffRequest(entity.ProtocolId, ((SetOnOff)command).SetOn);
        }

        private static IEnumerable<OutgoingMessage> SetChannelMuteCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (SetChannelMute)command;
            yield return new SetChannelMuteRequest(entity.ProtocolId, converted.Channel, converted.Mute);
        }

        private static IEnumerable<OutgoingMessage> GetMetersCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new GetMetersRequest(entity.ProtocolId);
        }

        /// <summary>
        /// The id 65535 asks for the latest event, any other id for that event.
        /// </summary>
        private static IEnumerable<OutgoingMessage> GetRecordedEventCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (GetRecordedEvent)command;
            if (converted.Id == 65535)
            {
                yield return new GetLastEventRequest(entity.ProtocolId);
            }
            else
            {
                yield return new GetEventRequest(entity.ProtocolId, converted.Id);
            }
        }

        private static IEnumerable<OutgoingMessage> GetKDSPStatusCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KDSPRequests.GetParametersCommandRequest(entity.ProtocolId, ((KDSPCommands.GetStatus)command).Subset);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPStatusCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.SetStatus)command;
            yield return new KDSPRequests.SetParametersCommandRequest(entity.ProtocolId, converted.Subset, converted.Parameters);
        }

        private static IEnumerable<OutgoingMessage> SetInputRoutingCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (SetInputRouting)command;
            yield return new SetInputRoutingRequest(entity.ProtocolId, converted.InputRouting, converted.UseDSP);
        }

        private static IEnumerable<OutgoingMessage> SetKParametersCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (SetKParameters)command;
            yield return new SetParametersRequest(entity.ProtocolId,
                converted.InputGains[0], converted.InputGains[1],
                converted.MaxOutputVoltages[0], converted.MaxOutputVoltages[1],
                converted.MaxMainsCurrent,
                converted.IsClipLimiterEnabled[0], converted.IsClipLimiterEnabled[1],
                converted.IsGateEnabled[0], converted.IsGateEnabled[1],
                converted.IdleTime);
        }

        private static IEnumerable<OutgoingMessage> GetNameCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KFRONTRequests.GetNicknameSubcommandRequest(entity.ProtocolId);
        }

        private static IEnumerable<OutgoingMessage> SetNameCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (SetName)command;
            yield return new KFRONTRequests.SetNicknameSubcommandRequest(entity.ProtocolId, converted.Name, converted.IsShown);
        }

        private static IEnumerable<OutgoingMessage> GetVoltagesCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new GetVoltagesStatusRequest(entity.ProtocolId);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPAES3GainCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KDSPRequests.Common.SetAES3GainRequest(entity.ProtocolId, (short)Math.Round(((KDSPCommands.Common.SetAES3Gain)command).Value * FROM_DB_GAIN_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPAES3NoLinkBehaviourCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KDSPRequests.Common.SetAES3NoLinkBehaviourRequest(entity.ProtocolId, ((KDSPCommands.Common.SetAES3NoLinkBehaviour)command).Behaviour);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPSoundSpeedCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KDSPRequests.Common.SetSoundSpeedRequest(entity.ProtocolId, ((KDSPCommands.Common.SetSoundSpeed)command).Value);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPSourceCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KDSPRequests.Common.SetChannelSourceRequest(entity.ProtocolId, ((KDSPCommands.Common.SetChannelSource)command).Source);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPInputProcessingEnableCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Common.SetInputProcessingEnableAndPowerLimitersLinking)command;
            yield return new KDSPRequests.Common.SetMiscellaneousFlagsRequest(entity.ProtocolId, converted.IsInputProcessingEnabled, converted.IsPowerLimitersLinkingEnabled);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelDampingFactorCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.SetDampingFactor)command;
            yield return new KDSPRequests.Channel.SetDampingFactorRequest(entity.ProtocolId, converted.Channel, (short)Math.Round(converted.Value * FROM_OHM_DAMPING_FACTOR_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelDampingModeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.SetDampingMode)command;
            yield return new KDSPRequests.Channel.SetDampingModeRequest(entity.ProtocolId, converted.Channel, converted.Mode);
        }

        /// <summary>
        /// The delay goes out in microseconds as the 16 bits the channel parameters hold it in.
        /// </summary>
        private static IEnumerable<OutgoingMessage> SetKDSPChannelDelayCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.SetDelay)command;
            yield return new KDSPRequests.Channel.SetDelayRequest(entity.ProtocolId, converted.Channel, unchecked((short)(ushort)Math.Round(converted.Value * FROM_SECONDS_EQ_DELAY_CONVERSION_FACTOR)));
        }

        /// <summary>
        /// The gain goes out in tenths of a dB: 3.5 dB is sent as 35.
        /// </summary>
        private static IEnumerable<OutgoingMessage> SetKDSPChannelGainCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.SetGain)command;
            yield return new KDSPRequests.Channel.SetGainRequest(entity.ProtocolId, converted.Channel, (short)Math.Round(converted.Value * FROM_DB_GAIN_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPhaseReverseCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.SetPhaseReverse)command;
            yield return new KDSPRequests.Channel.SetPhaseReverseRequest(entity.ProtocolId, converted.Channel, converted.IsReversed);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPeakLimiterEnableCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PeakLimiter.SetEnable)command;
            yield return new KDSPRequests.Channel.PeakLimiter.SetEnableRequest(entity.ProtocolId, converted.Channel, converted.IsEnabled);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPeakLimiterAttackTimeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PeakLimiter.SetAttackTime)command;
            yield return new KDSPRequests.Channel.PeakLimiter.SetAttackTimeRequest(entity.ProtocolId, converted.Channel, (short)Math.Round(converted.Value * FROM_SECONDS_LIMITER_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPeakLimiterDecayTimeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PeakLimiter.SetDecayTime)command;
            yield return new KDSPRequests.Channel.PeakLimiter.SetDecayTimeRequest(entity.ProtocolId, converted.Channel, (short)Math.Round(converted.Value * FROM_SECONDS_LIMITER_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPeakLimiterThresholdCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PeakLimiter.SetThreshold)command;
            yield return new KDSPRequests.Channel.PeakLimiter.SetThresholdRequest(entity.ProtocolId, converted.Channel, (short)Math.Round(converted.Value));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPowerLimiterEnableCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PowerLimiter.SetEnable)command;
            yield return new KDSPRequests.Channel.PowerLimiter.SetEnableRequest(entity.ProtocolId, converted.Channel, converted.IsEnabled);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPowerLimiterAttackTimeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PowerLimiter.SetAttackTime)command;
            yield return new KDSPRequests.Channel.PowerLimiter.SetAttackTimeRequest(entity.ProtocolId, converted.Channel, (short)Math.Round(converted.Value * FROM_SECONDS_LIMITER_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPowerLimiterDecayTimeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PowerLimiter.SetDecayTime)command;
            yield return new KDSPRequests.Channel.PowerLimiter.SetDecayTimeRequest(entity.ProtocolId, converted.Channel, (short)Math.Round(converted.Value * FROM_SECONDS_LIMITER_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPowerLimiterThresholdCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PowerLimiter.SetThreshold)command;
            yield return new KDSPRequests.Channel.PowerLimiter.SetThresholdRequest(entity.ProtocolId, converted.Channel, (short)Math.Round(converted.Value));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelPowerLimiterModeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.PowerLimiter.SetMode)command;
            yield return new KDSPRequests.Channel.PowerLimiter.SetModeRequest(entity.ProtocolId, converted.Channel, converted.Mode, converted.IsSoftKneeEnabled);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelCrossoverFilterEnableCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.CrossoverFilter.SetEnable)command;
            yield return new KDSPRequests.Channel.CrossoverFilter.SetEnableRequest(entity.ProtocolId, converted.Channel, converted.Index, converted.IsEnabled);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelCrossoverFilterAlignmentCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.CrossoverFilter.SetAlignment)command;
            yield return new KDSPRequests.Channel.CrossoverFilter.SetAlignmentRequest(entity.ProtocolId, converted.Channel, converted.Index, converted.Alignment);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelCrossoverFilterFrequencyCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.CrossoverFilter.SetFrequency)command;
            yield return new KDSPRequests.Channel.CrossoverFilter.SetFrequencyRequest(entity.ProtocolId, converted.Channel, converted.Index, (short)Math.Round(converted.Value));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelCrossoverFilterSlopeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.CrossoverFilter.SetSlope)command;
            yield return new KDSPRequests.Channel.CrossoverFilter.SetSlopeRequest(entity.ProtocolId, converted.Channel, converted.Index, (short)Math.Round(converted.Value));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelParametricFilterEnableCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.ParametricFilter.SetEnable)command;
            yield return new KDSPRequests.Channel.ParametricFilter.SetEnableRequest(entity.ProtocolId, converted.Channel, converted.Index, converted.IsEnabled);
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelParametricFilterGainCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.ParametricFilter.SetGain)command;
            yield return new KDSPRequests.Channel.ParametricFilter.SetGainRequest(entity.ProtocolId, converted.Channel, converted.Index, (short)Math.Round(converted.Value * FROM_DB_GAIN_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelParametricFilterFrequencyCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.ParametricFilter.SetFrequency)command;
            yield return new KDSPRequests.Channel.ParametricFilter.SetFrequencyRequest(entity.ProtocolId, converted.Channel, converted.Index, (short)Math.Round(converted.Value));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelParametricFilterSlopeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.ParametricFilter.SetSlope)command;
            yield return new KDSPRequests.Channel.ParametricFilter.SetSlopeRequest(entity.ProtocolId, converted.Channel, converted.Index, (short)Math.Round(converted.Value * FROM_DBDEC_SLOPE_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelParametricFilterQCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.ParametricFilter.SetQ)command;
            yield return new KDSPRequests.Channel.ParametricFilter.SetQRequest(entity.ProtocolId, converted.Channel, converted.Index, (short)Math.Round(converted.Value * FROM_Q_CONVERSION_FACTOR));
        }

        private static IEnumerable<OutgoingMessage> SetKDSPChannelParametricFilterTypeCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KDSPCommands.Channel.ParametricFilter.SetType)command;
            yield return new KDSPRequests.Channel.ParametricFilter.SetTypeRequest(entity.ProtocolId, converted.Channel, converted.Index, converted.Type);
        }

        private static IEnumerable<OutgoingMessage> GetAvailablePresetsCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KFRONTRequests.GetPresetsListSubcommandRequest(entity.ProtocolId, ((KFRONTCommands.GetAvailablePresets)command).Storage);
        }

        private static IEnumerable<OutgoingMessage> GetPresetNameCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KFRONTCommands.GetPresetName)command;
            yield return new KFRONTRequests.GetPresetNameSubcommandRequest(entity.ProtocolId, converted.Storage, converted.Id);
        }

        private static IEnumerable<OutgoingMessage> GetSavePresetCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KFRONTCommands.SaveCurrentPreset)command;
            yield return new KFRONTRequests.SavePresetSubcommandRequest(entity.ProtocolId, converted.Storage, converted.Id, converted.Name);
        }

        private static IEnumerable<OutgoingMessage> GetLoadPresetCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KFRONTCommands.LoadPreset)command;
            yield return new KFRONTRequests.LoadPresetSubcommandRequest(entity.ProtocolId, converted.Storage, converted.Id);
        }

        private static IEnumerable<OutgoingMessage> GetDeletePresetCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KFRONTCommands.DeletePreset)command;
            yield return new KFRONTRequests.DeletePresetSubcommandRequest(entity.ProtocolId, converted.Storage, converted.Id);
        }

        /// <summary>
        /// The front panel shows the nickname; a message for the screen is written there, shown.
        /// </summary>
        private static IEnumerable<OutgoingMessage> SetOnScreenMessageCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KFRONTRequests.SetNicknameSubcommandRequest(entity.ProtocolId, ((KFRONTCommands.SetOnScreenMessage)command).Message, true);
        }

        private static IEnumerable<OutgoingMessage> SetPresetNameCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KFRONTCommands.SetPresetName)command;
            yield return new KFRONTRequests.SetPresetNameSubcommandRequest(entity.ProtocolId, converted.Storage, converted.Id, converted.Name);
        }

        private static IEnumerable<OutgoingMessage> IdentifyDeviceCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KFRONTRequests.IdentifyDeviceRequest(entity.ProtocolId, ((KFRONTCommands.IdentifyDevice)command).TurnOff);
        }

        private static IEnumerable<OutgoingMessage> SetBaseValuesCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KFRONTCommands.SetBaseValues)command;
            var attenuations = converted.OutputAttenuation.ToArray();
            var mutes = converted.Mute.ToArray();
            var data = new byte[attenuations.Length];
            for (var i = 0; i < data.Length; i++)
            {
                data[i] = (byte)((attenuations[i] & 0x7F) | (mutes[i] ? 0x80 : 0x00));
            }

            yield return new GenericRCPRequest(entity.ProtocolId, new RCPWriteParametersCollection(KFRONT_BASE_VALUES_ADDRESS, data));
        }

        private static IEnumerable<OutgoingMessage> GetBaseValuesCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPReadParametersCollection(KFRONT_BASE_VALUES_ADDRESS, 2));
        }

        private static IEnumerable<OutgoingMessage> ChangePasswordPresetCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KFRONTCommands.ChangePasswordPreset)command;
            yield return new KFRONTRequests.ChangePresetWritePasswordSubcommandRequest(entity.ProtocolId, converted.OldPassword, converted.NewPassword);
        }

        private static IEnumerable<OutgoingMessage> SetLockStatusCommandHandler(RemoteEntity entity, Command command)
        {
            var converted = (KFRONTCommands.SetLockStatus)command;
            yield return new KFRONTRequests.SetLockStatusSubcommandRequest(entity.ProtocolId, converted.LockState, converted.LockedSectionSize, converted.Password);
        }

        private static IEnumerable<OutgoingMessage> GetLockStatusCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KFRONTRequests.GetLockStatusSubcommandRequest(entity.ProtocolId);
        }

        private static IEnumerable<OutgoingMessage> GetKAESOPStatusCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KAESOPRequests.GetStatusSubcommandRequest(entity.ProtocolId);
        }

        private static IEnumerable<OutgoingMessage> GetKAESOPParametersCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new KAESOPRequests.GetParametersCommandRequest(entity.ProtocolId, ((KAESOPCommands.GetParameters)command).Parameters.ToArray());
        }

        /// <summary>
        /// Both channels' KDSP meters in one request, channel 1 first.
        /// </summary>
        private static IEnumerable<OutgoingMessage> GetDSPMetersCommandHandler(RemoteEntity entity, Command command)
        {
            yield return new GenericRCPRequest(entity.ProtocolId,
                new RCPReadParametersCollection(KDSP_METERS_CHANNEL1_ADDRESS, KDSP_METERS_SIZE),
                new RCPReadParametersCollection(KDSP_METERS_CHANNEL2_ADDRESS, KDSP_METERS_SIZE));
        }

        /// <summary>
        /// Reads a channel's three layer mode bytes, where the layer modes write puts them (channel A
        /// at the base address, the other channel 3 bytes later).
        /// </summary>
        private static IEnumerable<OutgoingMessage> HandleGetInputEqualizerLayersModes(RemoteEntity entity, Command command)
        {
            var cmd = (DalroVio.Audio.Common.Commands.InputEqualizer.GetLayersModes)command;
            uint address = cmd.Channel == DalroVio.Audio.Common.KDSP.DSPChannelIdentifier.A ? 65011712u : 65011715u;
            yield return new GenericRCPRequest(entity.ProtocolId, new RCPReadParametersCollection(address, 3));
        }

        #endregion

        #region Messages

        private static IncomingMessage GetStatusMessageHandler(byte[] buffer, int offset, int count) => new GetStatusResponse(buffer, offset, count);

        private static IncomingMessage GetInformationMessageHandler(byte[] buffer, int offset, int count) => new GetInformationResponse(buffer, offset, count);

        private static IncomingMessage GetMetersMessageHandler(byte[] buffer, int offset, int count) => new GetMetersResponse(buffer, offset, count);

        private static IncomingMessage VoltagesStatusMessageHandler(byte[] buffer, int offset, int count) => new GetVoltagesStatusResponse(buffer, offset, count);

        private static IncomingMessage GenericMessageHandler(byte[] buffer, int offset, int count) => new GenericResponse(buffer, offset, count);

        private static IncomingMessage GetWaveSamplesMessageHandler(byte[] buffer, int offset, int count) => new GetWaveSamplesResponse(buffer, offset, count);

        private static IncomingMessage GetTurnOnCountMessageHandler(byte[] buffer, int offset, int count) => new GetTurnOnCountResponse(buffer, offset, count);

        private static IncomingMessage GetProtectionsCountMessageHandler(byte[] buffer, int offset, int count) => new GetProtectionsCountResponse(buffer, offset, count);

        private static IncomingMessage GetWorkingTimeMessageHandler(byte[] buffer, int offset, int count) => new GetWorkingTimeResponse(buffer, offset, count);

        private static IncomingMessage GetEventMessageHandler(byte[] buffer, int offset, int count) => new GetEventResponse(buffer, offset, count);

        private static IncomingMessage GetAverageTemperatureMessageHandler(byte[] buffer, int offset, int count) => new GetAverageTemperatureResponse(buffer, offset, count);

        private static IncomingMessage RPCMessageHandler(byte[] buffer, int offset, int count) => new GenericRPCResponse(buffer, offset, count);

        /// <summary>
        /// Offsets in an unescaped forwarded reply: the two source bytes and the message id, the two
        /// version characters, the inner board id as two hex characters, the inner command id and,
        /// for the general purpose and service commands, the subcommand id.
        /// </summary>
        private const int INNER_COMPONENT_ID_OFFSET = 5;
        private const int INNER_COMMAND_ID_OFFSET = 7;
        private const int INNER_SUBCOMMAND_ID_OFFSET = 8;

        /// <summary>
        /// The frame's body without STX, ETX and escapes, or null when it is too short to hold the
        /// given offset.
        /// </summary>
        private static byte[] GetInnerHeader(byte[] buffer, int offset, int count, int lastOffset)
        {
            var body = Utilities.GetUnescapedBuffer(buffer, offset + 1, count - 2);
            return body.Length > lastOffset ? body : null;
        }

        /// <summary>
        /// Hands a forwarded reply to the registry of its inner board, by the forwarded command id.
        /// An unknown board or command gives null.
        /// </summary>
        private static IncomingMessage ForwardInnerComponentCommandMessageHandler(byte[] buffer, int offset, int count)
        {
            var body = GetInnerHeader(buffer, offset, count, INNER_COMMAND_ID_OFFSET);
            if (body == null)
            {
                return null;
            }

            Utilities.ReadHexASCII(body, INNER_COMPONENT_ID_OFFSET, out byte innerComponentId);
            if (m_InnerComponentsRegistry.TryGetValue(innerComponentId, out var registry) && registry.TryGetValue(body[INNER_COMMAND_ID_OFFSET], out var callback))
            {
                return callback(buffer, offset, count);
            }

            return null;
        }

        private static IncomingMessage DispatchSubcommand(Dictionary<byte, DataHandlerCallback> registry, DataHandlerCallback fallback, byte[] buffer, int offset, int count)
        {
            var body = GetInnerHeader(buffer, offset, count, INNER_SUBCOMMAND_ID_OFFSET);
            if (body == null)
            {
                return null;
            }

            if (registry.TryGetValue(body[INNER_SUBCOMMAND_ID_OFFSET], out var callback))
            {
                return callback(buffer, offset, count);
            }

            return fallback?.Invoke(buffer, offset, count);
        }

        private static IncomingMessage GetParametersKAESOPCommandHandler(byte[] buffer, int offset, int count) => new KAESOPResponses.GetParametersCommandResponse(buffer, offset, count);

        private static IncomingMessage GenericKAESOPCommandHandler(byte[] buffer, int offset, int count) => new KAESOPResponses.GenericCommandResponse(buffer, offset, count);

        /// <summary>
        /// Service replies go by subcommand; a subcommand with no reader of its own reports its
        /// result.
        /// </summary>
        private static IncomingMessage ServiceKAESOPCommandHandler(byte[] buffer, int offset, int count) =>
            DispatchSubcommand(m_KAESOPSubcommandsRegistry, (b, o, c) => new KAESOPResponses.GenericSubcommandResponse(b, o, c), buffer, offset, count);

        private static IncomingMessage GetKAESOPStatusSubcommandHandler(byte[] buffer, int offset, int count) => new KAESOPResponses.GetStatusSubcommandResponse(buffer, offset, count);

        private static IncomingMessage GetParametersKDSPCommandHandler(byte[] buffer, int offset, int count) => new KDSPResponses.GetParametersCommandResponse(buffer, offset, count);

        private static IncomingMessage GenericKDSPCommandHandler(byte[] buffer, int offset, int count) => new KDSPResponses.GenericCommandResponse(buffer, offset, count);

        private static IncomingMessage GetParameterKDSPCommandHandler(byte[] buffer, int offset, int count) => new KDSPResponses.GetParameterCommandResponse(buffer, offset, count);

        /// <summary>
        /// General purpose replies go by subcommand; an unknown subcommand gives null.
        /// </summary>
        private static IncomingMessage GeneralPurposeKFRONTCommandHandler(byte[] buffer, int offset, int count) =>
            DispatchSubcommand(m_KFRONTSubcommandsRegistry, null, buffer, offset, count);

        private static IncomingMessage GenericKFRONTCommandHandler(byte[] buffer, int offset, int count) => new KFRONTResponses.GenericCommandResponse(buffer, offset, count);

        private static IncomingMessage GetPresetsListKFRONTSubcommandHandler(byte[] buffer, int offset, int count) => new KFRONTResponses.GetPresetsListSubcommandResponse(buffer, offset, count);

        private static IncomingMessage GetPresetNameKFRONTSubcommandHandler(byte[] buffer, int offset, int count) => new KFRONTResponses.GetPresetNameSubcommandResponse(buffer, offset, count);

        private static IncomingMessage GenericKFRONTSubcommandHandler(byte[] buffer, int offset, int count) => new KFRONTResponses.GenericSubcommandResponse(buffer, offset, count);

        private static IncomingMessage GetNicknameKFRONTSubcommandHandler(byte[] buffer, int offset, int count) => new KFRONTResponses.GetNickameSubcommandResponse(buffer, offset, count);

        private static IncomingMessage GetPresetLockingKFRONTSubcommandHandler(byte[] buffer, int offset, int count) => new KFRONTResponses.GetPresetLockingSubcommandResponse(buffer, offset, count);

        private static IncomingMessage GetLockStatusKFRONTSubcommandHandler(byte[] buffer, int offset, int count) => new KFRONTResponses.GetLockStatusSubcommandResponse(buffer, offset, count);

        #endregion
    }
}
