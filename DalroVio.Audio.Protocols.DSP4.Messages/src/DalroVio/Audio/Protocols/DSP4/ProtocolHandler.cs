/*
 * Sets up a partial protocol handler that keeps three lookup tables: outgoing and incoming
 * callbacks keyed by .NET type, and data callbacks keyed by the Identifier string that a
 * memory-map address object produces. The constructor fills all three tables before the instance
 * is returned. The data table is built by creating address objects for fixed indices, preset
 * numbers or channels and reading their identifiers, so one callback often serves many keys. A
 * static helper splits one read of a memory range into a series of read messages, each covering at
 * most 512.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonAudio = DalroVio.Audio.Common;

namespace DalroVio.Audio.Protocols.DSP4
{
    public partial class ProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Outgoing callbacks, one per Type key, filled during construction by
        /// InitializeCommandsRegistry.
        /// </summary>
        private readonly Dictionary<Type, OutgoingHandlerCallback> m_CommandsRegistry;
        /// <summary>
        /// Incoming callbacks, one per Type key, filled during construction by
        /// InitializeOperationsRegistry.
        /// </summary>
        private readonly Dictionary<Type, IncomingHandlerCallback> m_OperationsRegistry;
        /// <summary>
        /// Keyed by the Identifier or ChecksumIdentifier string of an address object rather than by
        /// type; the loops below put one callback under many keys.
        /// </summary>
        private readonly ThreadSafeDictionary<string, DataHandlerCallback> m_MessagesRegistry;

        private const string BASE_IDENTIFIERS = "R*04000000*28|R*04000100*10|R*04000200*1E|R*04000300*A0";

        #region IProtocolHandler Members

        /// <summary>
        /// Gets the name of the handler.
        /// </summary>
        /// <value>The name of the handler.</value>
        public string Name => "DSP4 Protocol";

        /// <summary>
        /// Gets the protocol version.
        /// </summary>
        /// <value>The version.</value>
        public int Version => 0;

        #endregion

        /// <summary>
        /// The three tables are created before InitializeRegistries because every registration
        /// method writes into them; calling it first would leave them null.
        /// </summary>
        public ProtocolHandler()
        {
            m_OperationsRegistry = new Dictionary<Type, IncomingHandlerCallback>();
            m_CommandsRegistry = new Dictionary<Type, OutgoingHandlerCallback>();
            m_MessagesRegistry = new ThreadSafeDictionary<string, DataHandlerCallback>();
            InitializeRegistries();
        }

        /// <summary>
        /// Lazily yields read messages covering count starting at baseAddress + offset: full blocks
        /// of 512, then one shorter block for the remainder. Because it uses yield, message ids
        /// come from context only as the sequence is enumerated, and enumerating it again takes new
        /// ids. For count 1300: two messages of 512 at start and start + 512, then one of 276 at
        /// start + 1024. A count of zero or below yields nothing, since messages is then zero or
        /// less and rem is not positive.
        /// </summary>
        private static IEnumerable<OutgoingMessage> GenerateReadMessages(ConversionContext context, uint baseAddress, uint offset, int count)
        {
            // Integer division drops the tail; rem below picks it up.
            int messages = count / 512;
            uint start = baseAddress + offset;
            int cursor = 0;

            for (int i = 0; i < messages; i++)
            {
                yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), new RCPReadParametersCollection(start + (uint)cursor, 512));
                // cursor is the offset of the next block relative to start.
                cursor += 512;
            }

            int rem = count % 512;
            if (rem > 0)
            {
                // rem is below 512 here, so the cast to ushort keeps its value.
                yield return new BaseOutgoingMessage(context.GetUniqueMessageId(), new RCPReadParametersCollection(start + (uint)cursor, (ushort)rem));
            }
        }

        #region Initialization registries

        private void InitializeRegistries()
        {
            InitializeOperationsRegistry();
            InitializeCommandsRegistry();
            InitializeMessagesRegistry();
        }

        private void InitializeMessagesRegistry()
        {
            // Each key is computed by building an address object and reading its Identifier; the
            // object itself is not kept.
            m_MessagesRegistry.Add(new DeviceName().Identifier, GetDeviceNameResponse);
            m_MessagesRegistry.Add(new DebugAddress().Identifier, GetDebugAddressResponse);
            // The locking areas and the pre-output equalizer struct get one key each, built for
            // the Factory preset only.
            m_MessagesRegistry.Add(new PresetLockingArea(PresetNumberEnum.Factory).Identifier, GetSourceLockingResponse);
            m_MessagesRegistry.Add(new PresetOutputEqLockingArea(PresetNumberEnum.Factory).Identifier, GetOutputEqLockingResponse);
            m_MessagesRegistry.Add(new ChannelLockingArea(PresetNumberEnum.Factory).Identifier, GetChannelLockingResponse);
            m_MessagesRegistry.Add(new PreOutputEqualizerStruct(PresetNumberEnum.Factory).Identifier, GetPreOutputEqualizerFiltersCollectionResponse);

            // Inclusive bound: indices 0 through 9 give ten single-preset keys, all served by
            // GetSpecificPresetResponse.
            for (int i = 0; i <= 9; i++)
            {
                m_MessagesRegistry.Add(new PresetManagementSinglePresetAddresses(PresetNumberEnum.Factory, (uint)i).Identifier, GetSpecificPresetResponse);
            }

            // Eight group structs, indices 0 to 7, share one callback.
            for (int i = 0; i < 8; i++)
            {
                m_MessagesRegistry.Add(new GroupStructAddresses((uint)i).Identifier, GetGetGroupStructResponse);
            }

            m_MessagesRegistry.Add(new AccelerometerAddresses().Identifier, GetAccelerometerResponse);
            m_MessagesRegistry.Add(new SerialNumberAddresses().Identifier, GetSerialResponse);
            m_MessagesRegistry.Add(new FirmwareInfoAddresses().Identifier, GetFirmwareInfoResponse);
            m_MessagesRegistry.Add(new UserSpareAreaHeader().Identifier, GetUserAreaPresetHeaderResponse);
            m_MessagesRegistry.Add(new PresetManagementAreaAddresses().Identifier, GetPresetListResponse);
            m_MessagesRegistry.Add(new InputSelectionAddresses().Identifier, GetInputPlayingResponse);
            m_MessagesRegistry.Add(new MacAddressAddresses().Identifier, GetMacAddressResponse);
            m_MessagesRegistry.Add(new NetworkParametersAddresses().Identifier, GetNetworkParametersDataResponse);
            // The same address class supplies a second key, its ChecksumIdentifier, so data and
            // checksum replies for one area go to different callbacks.
            m_MessagesRegistry.Add(new NetworkParametersAddresses().ChecksumIdentifier, GetNetworkParametersCrcResponse);
            // As with the network parameters, the preset management area has a data key and a
            // separate checksum key.
            m_MessagesRegistry.Add(new PresetManagementAreaAddresses().ChecksumIdentifier, GetUserSpareAreaPresetCrcResponse);
            m_MessagesRegistry.Add(new StatusAddresses().Identifier, GetStatusResponse);
            m_MessagesRegistry.Add(new MetersArea().Identifier, GetMetersResponse);
            m_MessagesRegistry.Add(new AuxDelayAddresses().Identifier, GetPreOutEqDelayResponse);
            m_MessagesRegistry.Add(new SettingsAddresses().Identifier, GetSettingsResponse);
            m_MessagesRegistry.Add(new AuxPresetArea().Identifier, GetPresetResponse);
            m_MessagesRegistry.Add(new InputGain().Identifier, GetInputGainResponse);
            m_MessagesRegistry.Add(new InputDelay().Identifier, GetInputDelayResponse);
            m_MessagesRegistry.Add(new InputMutePolarity().Identifier, GetInputMuteAndPolarityResponse);
            m_MessagesRegistry.Add(new EnableLitemodSoaAddresses().Identifier, GetEnableLitemodSoaResponse);
            m_MessagesRegistry.Add(new TlimitLitemodSoaAddresses().Identifier, GetTlimitLitemodSoaResponse);
            m_MessagesRegistry.Add(new TmaxLitemodSoaAddresses().Identifier, GetTmaxLitemodSoaResponse);
            m_MessagesRegistry.Add(new ClipThLitemodSoaAddresses().Identifier, GetClipThLitemodSoaResponse);
            m_MessagesRegistry.Add(new CurrentLimitThLitemodSoaAddresses().Identifier, GetCurrentLimitThLitemodSoaResponse);
            m_MessagesRegistry.Add(new HiFreqLimitLitemodSoaAddresses().Identifier, GetHiFreqLimitLitemodSoaResponse);

            // foreach converts each int from Enumerable.Range to byte; values 0 to 3 give four
            // keys each for live impedance sample count and mean impedance.
            foreach (byte i in Enumerable.Range(0, 4))
            {
                m_MessagesRegistry.Add(new LiveImpedanceNmbOfSamplesAddresses(i).Identifier, GetLiveImpedanceSamplesCountResponse);
                m_MessagesRegistry.Add(new MeanImpedanceAddress(i).Identifier, GetMeanImpedanceResponse);
            }

            // Registers one entry per defined PresetNumberEnum value; names that alias a value count
            // once. A new value adds keys automatically, but it must not collide with any
            // identifier that is already registered.
            foreach (PresetNumberEnum preset in Enum.GetValues(typeof(PresetNumberEnum)).Cast<PresetNumberEnum>().Distinct())
            {
                // Two keys per preset from the same class: the data identifier and the checksum
                // identifier.
                m_MessagesRegistry.Add(new SystemParametersAddresses(preset).Identifier, GetSystemParametersDataResponse);
                m_MessagesRegistry.Add(new SystemParametersAddresses(preset).ChecksumIdentifier, GetSystemParametersCrcResponse);
                m_MessagesRegistry.Add(new InputProcessingParametersAddresses(preset).Identifier, GetInputEnableProcessingResponse);
                m_MessagesRegistry.Add(new UserAreaAddresses(preset).Identifier, GetLayerModesResponse);

                m_MessagesRegistry.Add(new FirStruct(preset).Identifier, GetPreOutEqCustomFilterResponse);
                m_MessagesRegistry.Add(new OutputAttenuation(preset).Identifier, GetPreOutEqGainResponse);
                m_MessagesRegistry.Add(new PreOutputMuteAndPolarity(preset).Identifier, GetPreOutEqMuteAndPolarityResponse);
            }

            // 96 input equalizer structs, indices 0 to 95, share one callback.
            for (uint i = 0; i < 96; i++)
            {
                m_MessagesRegistry.Add(new InputEqualizerStruct(i).Identifier, GetInputEqualizerFilterResponse);
            }

            // Ten group filter portions, indices 0 to 9.
            for (uint j = 0; j < 10; j++)
            {
                m_MessagesRegistry.Add(new GroupFiltersPortionAddress(j).Identifier, GetGroupFiltersResponse);
            }

            // Four output channels, indices 0 to 3, each registered with the addresses built for
            // the Factory preset.
            for (uint i = 0; i < 4; i++)
            {
                m_MessagesRegistry.Add(new ChannelGainAreaAddresses(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetChannelGainResponse);
                m_MessagesRegistry.Add(new ChannelLimiterFilter(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetPeakLimiterResponse);
                m_MessagesRegistry.Add(new LimiterPowerEnable(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetPowerLimiterResponse);
                m_MessagesRegistry.Add(new ChannelApparentInpedance(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetOutputDampingValuesResponse);
                m_MessagesRegistry.Add(new OutputChannelStruct(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetParametricFilterResponse);
                // Both crossover filter areas map to OutputChannelGetCrossoverFilterResponse, so
                // the callback alone does not tell them apart.
                m_MessagesRegistry.Add(new CrossoverFilter1(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetCrossoverFilterResponse);
                m_MessagesRegistry.Add(new CrossoverFilter2(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetCrossoverFilterResponse);
                m_MessagesRegistry.Add(new ChannelOutMuteAndPolarityAddresses(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetMuteAndPolarityResponse);
                m_MessagesRegistry.Add(new OutputFirStruct(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetCustomFilterResponse);
                m_MessagesRegistry.Add(new ChannelOutputDelay(i, PresetNumberEnum.Factory).Identifier, OutputChannelGetChannelDelayResponse);

                // LimiterStruct takes only the channel index, with no preset argument.
                m_MessagesRegistry.Add(new LimiterStruct(i).Identifier, LimiterResponse);
            }

            m_MessagesRegistry.Add(new CustomerSpareArea().Identifier, CustomerSpareAreaResponse);
        }
        #endregion
    }
}
