/*
 * Fills the handler's operations registry, which pairs each incoming DSP4 response message class
 * with the private method that processes it. Every entry is keyed by the response class's Type
 * object from typeof. Two classes that share a simple name but live in different namespaces are
 * therefore separate keys with separate handlers. The method only adds entries: it sends nothing
 * and reads no other state. A response class not listed here gets no handler from this registry.
 */
using DalroVio.Audio.Network.Protocols;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.CRC;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Debug;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.CustomerSpare;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Group;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.LitemodSoa;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Locking;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.Limiter;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.LiveImpedance;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.PreOutput;
using DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Write;
using DalroVio.Audio.Protocols.DSP4.Messages.Outgoing.Read;
using DalroVio.Network;

namespace DalroVio.Audio.Protocols.DSP4
{
    public partial class ProtocolHandler : IProtocolHandler
    {
        #region Private methods

        /// <summary>
        /// Each line calls Add on m_OperationsRegistry, so the field must already hold a collection
        /// when this runs; if it were null, the first Add would throw a NullReferenceException.
        /// </summary>
        private void InitializeOperationsRegistry()
        {
            // Group responses come in three kinds (group filters, DSP4 group filter, group
            // struct), and each is tied to its own handler.
            m_OperationsRegistry.Add(typeof(GroupFiltersResponse), HandleGroupFiltersResponse);
            m_OperationsRegistry.Add(typeof(GetLimiterResponse), HandleGetLimiter);
            m_OperationsRegistry.Add(typeof(PreOutputParametricFilterResponse), HandleGetPreOutputParametricFilters);
            m_OperationsRegistry.Add(typeof(GetDSP4GroupFilterResponse), HandleGetUpdateDSP4GroupFilter);
            m_OperationsRegistry.Add(typeof(GetGroupStructResponse), HandleUpdateGetGroupStruct);
            // The preset-related responses each get a separate handler: preset area, setting a
            // specific preset, reading a specific preset, and the preset list.
            m_OperationsRegistry.Add(typeof(GetPresetAreaResponse), HandleUpdatePresetArea);
            m_OperationsRegistry.Add(typeof(AccelerometerDataResponse), HandleUpdateAccelerometerData);
            m_OperationsRegistry.Add(typeof(SerialResponse), HandleUpdateSerial);
            m_OperationsRegistry.Add(typeof(SetSpecificPresetResponse), HandleUpdateSetSpecificPreset);
            m_OperationsRegistry.Add(typeof(SpecificPresetResponse), HandleUpdateSpecificPreset);
            m_OperationsRegistry.Add(typeof(PresetListResponse), HandleUpdatePresetList);
            // Discovery and firmware responses follow; the firmware info, firmware part and
            // write-firmware-command replies are distinct types with distinct handlers.
            m_OperationsRegistry.Add(typeof(DiscoveryInfoResponse), HandleUpdateDiscoveryInfo);
            m_OperationsRegistry.Add(typeof(FirmwareInfoResponse), HandleUpdateFirmwareInfo);
            m_OperationsRegistry.Add(typeof(FirmwarePartResponse), HandleUpdateFirmwarePart);
            // The namespace path picks the Read namespace's MacAddressResponse explicitly, so the
            // key is that exact class whatever other same-named types are in scope.
            m_OperationsRegistry.Add(typeof(Messages.Incoming.Read.MacAddressResponse), HandleUpdateMacAddress);
            m_OperationsRegistry.Add(typeof(MetersResponse), HandleUpdateMeters);
            // Network parameters are registered as two response types, one for the CRC and one for
            // the data, each with its own handler; system parameters below use the same split.
            m_OperationsRegistry.Add(typeof(NetworkParametersCrcResponse), HandleUpdateNetworkParametersCrc);
            m_OperationsRegistry.Add(typeof(NetworkParametersDataResponse), HandleUpdateNetworkParametersData);
            // Live impedance replies are split by content: sample count, mean value, and separate
            // frequency, module, phase and variance arrays, each with its own handler.
            m_OperationsRegistry.Add(typeof(LiveImpedanceNumberOfSampleResponse), HandleLiveImpedanceNumberOfSamples);
            m_OperationsRegistry.Add(typeof(MeanImpedanceResponse), HandleMeanImpedance);
            m_OperationsRegistry.Add(typeof(LiveImpedanceFrequencyArrayResponse), HandleUpdateLiveImpedanceFrequencyArray);
            m_OperationsRegistry.Add(typeof(LiveImpedanceModuleArrayResponse), HandleUpdateLiveImpedanceModuleArray);
            m_OperationsRegistry.Add(typeof(LiveImpedancePhaseArrayResponse), HandleLiveImpedancePhaseArray);
            m_OperationsRegistry.Add(typeof(LiveImpedanceVarianceArrayResponse), HandleLiveImpedanceVarianceArray);
            m_OperationsRegistry.Add(typeof(Messages.Incoming.Read.SettingsResponse), HandleUpdateSettings);
            m_OperationsRegistry.Add(typeof(StatusResponse), HandleUpdateStatus);
            m_OperationsRegistry.Add(typeof(SystemParametersDataResponse), HandleUpdateSystemParametersData);
            m_OperationsRegistry.Add(typeof(SystemParametersCrcResponse), HandleUpdateSystemParametersCrc);
            m_OperationsRegistry.Add(typeof(Messages.Incoming.Read.WriteFirmwareCommandResponse), HandleUpdateWriteFirmwareCommand);
            m_OperationsRegistry.Add(typeof(InputEnableProcessingResponse), HandleUpdateInputEnableProcessing);
            m_OperationsRegistry.Add(typeof(InputMuteAndPolarityResponse), HandleUpdateInputMuteAndPolarity);
            m_OperationsRegistry.Add(typeof(ChannelGainResponse), HandleUpdateChannelGain);
            m_OperationsRegistry.Add(typeof(ChannelDelayResponse), HandleUpdateChannelDelay);
            m_OperationsRegistry.Add(typeof(CrossoverFilterResponse), HandleUpdateCrossoverFilter);
            // Both the Input and Output.Channel namespaces are imported and both define a
            // GainResponse, as this line and the next show. The short name would not compile, so
            // the full path is written and each class gets its own handler.
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.GainResponse), HandleUpdateGain);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input.GainResponse), HandleUpdateInputGain);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.MuteAndPolarityResponse), HandleUpdateMuteAndPolarity);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.ParametricFilterResponse), HandleUpdateParametricFilter);
            m_OperationsRegistry.Add(typeof(PeakLimiterResponse), HandleUpdatePeakLimiter);
            m_OperationsRegistry.Add(typeof(PowerLimiterResponse), HandleUpdatePowerLimiter);
            m_OperationsRegistry.Add(typeof(OutputDampingValuesResponse), HandleUpdateOutputDampingValues);
            // Custom filters are registered as two responses, parameters and a taps portion. The
            // pre-output EQ custom filter repeats that pair with different classes and handlers.
            m_OperationsRegistry.Add(typeof(CustomFilterParametersResponse), HandleUpdateCustomFilterParameters);
            m_OperationsRegistry.Add(typeof(CustomFilterTapsPortionResponse), HandleUpdateCustomFilterTapsPortion);
            m_OperationsRegistry.Add(typeof(PreOutEqCustomFilterParametersResponse), HandleUpdatePreOutEqCustomFilterParameters);
            m_OperationsRegistry.Add(typeof(PreOutEqCustomFilterTapsPortionResponse), HandleUpdatePreOutEqCustomFilterTapsPortion);
            // Delay, filter and layer modes are spelled out with the Input namespace path so each
            // key is the input-side class and no same-named type elsewhere is chosen.
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input.DelayResponse), HandleUpdateInputDelay);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input.FilterResponse), HandleUpdateInputFilter);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Input.LayerModesResponse), HandleUpdateLayerModes);
            // The Output namespace itself has no using directive, only sub-namespaces such as
            // Output.Channel, so these pre-output EQ classes must be named by a longer path.
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.PreOutEqGainResponse), HandleUpdatePreOutEqGain);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.PreOutEqDelayResponse), HandleUpdatePreOutEqDelay);
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.PreOutEqMuteAndPolarityResponse), HandleUpdatePreOutEqMuteAndPolarity);
            // FloatArrayResponse from the output channel namespace is tied to
            // HandleUpdateFloatArrayValues.
            m_OperationsRegistry.Add(typeof(DalroVio.Audio.Protocols.DSP4.Messages.Incoming.Read.Output.Channel.FloatArrayResponse), HandleUpdateFloatArrayValues);
            m_OperationsRegistry.Add(typeof(InputPlayingResponse), HandleUpdateInputPlaying);
            // The user spare area preset CRC and the user area preset header are separate response
            // types with separate handlers.
            m_OperationsRegistry.Add(typeof(UserSpareAreaPresetCrcResponse), HandleUpdateUserSpareAreaPresetCrc);
            m_OperationsRegistry.Add(typeof(UserAreaPresetHeaderResponse), HandleUserAreaPresetHeader);
            // Source, output EQ and channel locking each have their own response class and handler
            // rather than sharing one.
            m_OperationsRegistry.Add(typeof(GetSourceLockingResponse), HandleSourceLocking);
            m_OperationsRegistry.Add(typeof(GetOutputEqLockingResponse), HandleOutputEqLocking);
            m_OperationsRegistry.Add(typeof(GetChannelLockingResponse), HandleGetChannelLockingResponse);
            // The name, debug command and customer spare area replies come from different
            // namespaces and are each mapped to a single handler.
            m_OperationsRegistry.Add(typeof(GetNameResponse), HandleGetNameResponse);
            m_OperationsRegistry.Add(typeof(DebugCommandResponse), HandleDebugCommandResponse);
            m_OperationsRegistry.Add(typeof(CustomerSpareAreaResponse), HandleCustomerSpareAreaResponse);
            // Each LitemodSoa setting (enable, Tlimit, Tmax, clip threshold, current limit
            // threshold, high-frequency limit) arrives as its own response class. Each is
            // registered with its own handler.
            m_OperationsRegistry.Add(typeof(EnableLitemodSoaResponse), HandleEnableLitemodSoaResponse);
            m_OperationsRegistry.Add(typeof(TlimitLitemodSoaResponse), HandleTlimitLitemodSoaResponse);
            m_OperationsRegistry.Add(typeof(TmaxLitemodSoaResponse), HandleTmaxLitemodSoaResponse);
            m_OperationsRegistry.Add(typeof(ClipThLitemodSoaResponse), HandleClipThLitemodSoaResponse);
            m_OperationsRegistry.Add(typeof(CurrentLimitThLitemodSoaResponse), HandleCurrentLimitThLitemodSoaResponse);
            m_OperationsRegistry.Add(typeof(HiFreqLimitLitemodSoaResponse), HandleHiFreqLimitLitemodSoaResponse);
        }

        #endregion
    }
}
