/*
 * Builds the table that links each command class this protocol handler accepts to the private
 * method that processes it. InitializeCommandsRegistry adds one entry per command type to the
 * shared m_CommandsRegistry field, with the type as the key and a handler method group as the
 * value. Other parts of ProtocolHandler can then look up the handler for an incoming command by
 * its type. The table mixes DSP4-specific command classes from Common.DSP4.Commands with shared
 * classes from Common.Commands, such as the KDSP channel commands, InputEqualizer, CustomFilter
 * and GetMeters, so one handler serves both families.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Network.Protocols;
using DalroVio.Entities;
using DalroVio.Network;
using System.Net.NetworkInformation;

namespace DalroVio.Audio.Protocols.DSP4
{
	public partial class ProtocolHandler : IProtocolHandler
	{
        /// <summary>
        /// Fills m_CommandsRegistry with straight Add calls and no checks beforehand. Each command
        /// type appears once in the list, and types with the same simple name are told apart only
        /// by their full namespace. A new command type needs its own Add line here and a handler
        /// whose signature matches the registry's value delegate type.
        /// </summary>
        private void InitializeCommandsRegistry()
        {
			// The key is a Type object from typeof, so the entry is bound to exactly this named
			// class. The handler is passed as a method group and converted to the registry's
			// delegate type, so a handler with a different parameter list or return type causes a
			// compile error on that line.
			m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Debug.DebugCommand), HandleDebugCommand);
			m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.GetGroupFilters), HandleGetGroupFilters);
			// The OutputStruct.Set commands split one output structure into separately handled
			// parts: taps, limiter, FIR enable, FIR data, filters and the whole equalizer. Each
			// part has its own handler.
			m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.OutputStruct.Set.SetOutputTaps), HandleSetOutputTaps);
			m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.OutputStruct.Set.SetLimiter), HandleSetLimiter);
			// The pre-output equalizer structure gets the same split as the output structure, with
			// separate FIR-enable and taps commands here and a whole-structure setter further
			// down.
			m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PreOutputEqualizerStruct.Set.SetPreOutputFIREnable), HandleSetPreOutputFIREnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PreOutputEqualizerStruct.Set.SetPreOutputTaps), HandleSetPreOutputTaps);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.OutputStruct.Set.SetOutputFIREnable), HandleSetOutputFIREnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.OutputStruct.Set.SetOutputFIR), HandleSetOutputFIR);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.OutputStruct.Set.SetOutputFilters), HandleSetOutputFilters);
            // Preset locking is set as a whole here. The per-area get and set pairs for channel,
            // output EQ and source locking are registered further down, under the PresetLocking
            // namespace itself rather than its Set sub-namespace.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PresetLocking.Set.SetPresetLocking), HandleSetPresetLocking);

            // These three setters take a whole structure: output equalizer, input routing and
            // processing, and pre-output equalizer. They differ from the per-field commands
            // registered elsewhere.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.OutputStruct.Set.SetOutputEqualizer), HandleSetOutputEqualizer);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.InputStruct.Set.SetInputRoutingAndProcessing), HandleSetInputRoutingAndProcessing);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PreOutputEqualizerStruct.Set.SetPreOutputEqualizer), HandleSetPreOutputEqualizer);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Preset.SetPresetSlotPassword), HandleSetPresetSlotPassword);
            // GetLimiter in Output.Channel.Limiter is a different type from
            // OutputStruct.Set.SetLimiter above. Reading and writing the limiter go through two
            // unrelated command classes and two handlers.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.Limiter.GetLimiter), HandleGetLimiter);
            // Name, discovery string and vendor string are text settings. Only the name has a get
            // command in this table.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetName), HandleGetName);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetName), HandleSetName);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetDiscoveryString), HandleSetDiscoveryString);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetVendorString), HandleSetVendorString);
            // Input-side settings: aux delay, latency compensation, and the pink-noise generator's
            // enable flag and level. The two pink-noise handlers add "Generator" to their names.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.SetInputAuxDelay), HandleSetInputAuxDelay);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.SetInputLatencyCompensation), HandleSetInputLatencyCompensation);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.SetInputPinkNoiseEnable), HandleSetInputPinkNoiseGeneratorEnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.SetInputPinkNoiseLevel), HandleSetInputPinkNoiseGeneratorLevel);
            // The four AdjustFactorStruct setters map to handlers whose names drop the "Set"
            // prefix. Search by the handler name, not the command name.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.AdjustFactorStruct.SetAdjustCurrentScaleFactor), HandleAdjustCurrentScaleFactor);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.AdjustFactorStruct.SetAdjustOutputScaleFactor), HandleAdjustOutputScaleFactor);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.AdjustFactorStruct.SetAdjustOutputCapacitorValue), HandleAdjustOutputCapacitorValue);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.AdjustFactorStruct.SetAdjustOutputVoltageScaleFactor), HandleAdjustOutputVoltageScaleFactor);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Misc.SetTemperatureCorrection), HandleSetTemperatureCorrection);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Misc.SetActiveChannels), HandleSetActiveChannels);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.DisableFiltersBlock), HandleDisableFiltersBlock);
            // DisableAllGroups is processed by HandleResetAllGroup. The command and handler names
            // differ, so look up this pairing here.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.DisableAllGroups), HandleResetAllGroup);
            // Pre-output parametric filters are written one filter at a time but read back through
            // a plural get command.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PreOutput.ParametricFilter.SetPreOutputParametricFilter), HandleSetPreOutputParametricFilter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PreOutput.GetPreOutputParametricFilters), HandleGetPreOutputParametricFilters);
            // Each locking area has a matching Get and Set pair, each with its own handler.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PresetLocking.GetChannelLocking), HandleGetChannelLocking);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PresetLocking.SetChannelLocking), HandleSetChannelLocking);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PresetLocking.GetOutputEqLocking), HandleGetOutputEqLocking);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PresetLocking.SetOutputEqLocking), HandleSetOutputEqLocking);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PresetLocking.GetSourceLocking), HandleGetSourceLocking);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.PresetLocking.SetSourceLocking), HandleSetSourceLocking);
            // SetFilterLayer is processed by HandleFilterLayerField, a handler whose name does not
            // follow the command name.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.SetFilterLayer), HandleFilterLayerField);
            // Group filter reads come in two forms: GetGroupFilters above and the DSP4-specific
            // GetDSP4GroupFilter here. EraseGroupFilter sits directly in the Commands namespace,
            // not in Group like its neighbours.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.GetDSP4GroupFilter), HandleGetDSP4GroupFilter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.EraseGroupStruct), HandleEraseGroupStruct);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.EraseGroupFilter), HandleEraseGroupFilter);

            // Each group field has its own setter command and handler: type, name, GUID, enable
            // flag, id, two gains, delay and mute. The whole structure is read back with
            // GetGroupStruct.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetGroupType), HandleSetGroupType);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetGroupName), HandleSetGroupName);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetGroupGuid), HandleSetGroupGuid);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetEnableGroup), HandleSetEnableGroup);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetGroupId), HandleSetGroupId);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetGain1Group), HandleSetGain1Group);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetGain2Group), HandleSetGain2Group);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetDelayGroup), HandleSetDelayGroup);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.SetGroupMute), HandleSetGroupMute);
            
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Group.GetGroupStruct), HandleGetGroupStruct);
            // Preset storage and the user spare area: reading the preset area, erasing the spare
            // area, the preset header get/set pair, the preset CRC read, a specific preset get/set
            // pair and the preset list.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetPresetArea), HandleGetPresetArea);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetAccelerometerData), HandleGetAccelerometerData);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetSerial), HandleGetSerial);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.EraseUserSpareArea), HandleEraseUserSpareArea);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetUserAreaPresetHeader), HandleSetUserAreaPresetHeader);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetUserAreaPresetHeader), HandleGetUserAreaPresetHeader);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetUserSpareAreaPresetCrc), HandleGetUserSpareAreaPresetCrc);
            // SetSpecificPreset is processed by HandleUpdateSetSpecificPreset, whose name does not
            // match the command name.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetSpecificPreset), HandleUpdateSetSpecificPreset);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetSpecificPreset), HandleGetSpecificPreset);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetPresetList), HandleGetPresetList);
            // GetInputPlaying is processed by HandleInputPlaying, without the "Get" prefix.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetInputPlaying), HandleInputPlaying);
            // Device identity and firmware reads: identify, discovery info, firmware CRC, firmware
            // info, firmware part and MAC address.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.IdentifyDevice), HandleIdentifyDevice);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetDiscoveryInfo), HandleGetDiscoveryInfo);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetFirmwareCrc), HandleGetFirmwareCrc);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetFirmwareInfo), HandleGetFirmwareInfo);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetFirmwarePart), HandleGetFirmwarePart);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetMacAddress), HandleGetMacAddress);
            // The LitemodSoa commands come as six setters here and six getters below, covering the
            // same six parameters in the same order: enable, clip limiter, current limiter,
            // temperature limit, temperature max and high-frequency threshold.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.SetLitemodSoaEnable), HandleSetLitemodSoaEnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.SetLitemodSoaClipLimiter), HandleSetLitemodSoaClipLimiter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.SetLitemodSoaCurrentLimiter), HandleSetLitemodSoaCurrentLimiter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.SetLitemodSoaTempLimiterLimit), HandleSetLitemodSoaTempLimiterLimit);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.SetLitemodSoaTempLimiterMax), HandleSetLitemodSoaTempLimiterMax);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.SetLitemodSoaHiFreqLimiterTh), HandleSetLitemodSoaHiFreqLimiterTh);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.GetLitemodSoaEnable), HandleGetLitemodSoaEnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.GetLitemodSoaClipLimiter), HandleGetLitemodSoaClipLimiter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.GetLitemodSoaCurrentLimiter), HandleGetLitemodSoaCurrentLimiter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.GetLitemodSoaTempLimiterLimit), HandleGetLitemodSoaTempLimiterLimit);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.GetLitemodSoaTempLimiterMax), HandleGetLitemodSoaTempLimiterMax);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.LitemodSoa.GetLitemodSoaHiFreqLimiterTh), HandleGetLitemodSoaHiFreqLimiterTh);
            // Network and system parameters can each be read as a CRC or as full data. A caller
            // can compare the CRC before fetching the data. Each read has its own handler.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetNetworkParametersCrc), HandleGetNetworkParametersCrc);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetNetworkParametersData), HandleGetNetworkParametersData);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetSettings), HandleGetSettings);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetStatus), HandleGetStatus);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetSystemParametersData), HandleGetSystemParametersData);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.GetSystemParametersCrc), HandleGetSystemParametersCrc);
            // Device-level setters for routing modes A and B, preset copy, digital backup, digital
            // gain trim and digital mode.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetARoutingMode), HandleSetARoutingMode);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetBRoutingMode), HandleSetBRoutingMode);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetCopyPresetCommand), HandleSetCopyPresetCommand);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetDigitalBackup), HandleSetDigitalBackup);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetDigitalGainTrim), HandleSetDigitalGainTrim);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetDigitalMode), HandleSetDigitalMode);
            // Firmware writes and the firmware aldalia are separate commands, each with its own
            // handler. WriteFirmwareBlock and AldaliaFirmwareCommand are both registered here.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.WriteFirmwareBlock), HandleWriteFirmwareBlock);
            // Setters for input selection, MAC address, network parameters, settings and system
            // parameters data. The last three are written back through the same structures the get
            // commands above read.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetInputSelection), HandleSetInputSelection);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetMacAddress), HandleSetMacAddress);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetNetworkParameters), HandleSetNetworkParameters);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetSettings), HandleSetSettings);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.SetSystemParametersData), HandleSetSystemParametersData);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.AldaliaFirmwareCommand), HandleAldaliaFirmwareCommand);
            // Input enable-processing and mute-and-polarity each have a get/set pair. Their
            // handler names put "Input" in front of the command name.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.GetInputEnableProcessing), HandleInputGetInputEnableProcessing);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.GetInputMuteAndPolarity), HandleInputGetInputMuteAndPolarity);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.SetInputEnableProcessing), HandleInputSetInputEnableProcessing);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.SetInputMuteAndPolarity), HandleInputSetInputMuteAndPolarity);
            // The live-impedance reads return a mean value, a sample count and four arrays:
            // frequency, module, phase and variance. The sample-count command is processed by
            // HandleLiveImpedanceNumberOfSamples.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.LiveImpedance.GetMeanImpedance), HandleMeanImpedance);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.LiveImpedance.GetLiveImpedanceSampleCount), HandleLiveImpedanceNumberOfSamples);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.LiveImpedance.GetLiveImpedanceFrequencyArray), HandleLiveImpedanceFrequencyArray);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.LiveImpedance.GetLiveImpedanceModuleArray), HandleLiveImpedanceModuleArray);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.LiveImpedance.GetLiveImpedancePhaseArray), HandleLiveImpedancePhaseArray);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.LiveImpedance.GetLiveImpedanceVarianceArray), HandleLiveImpedanceVarianceArray);
            // Output channel gain is written through two separate commands, SetChannelGain and
            // SetChannelGain2, each with its own handler.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetChannelGain), HandleOutputChannelGetChannelGain);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetCustomFilterTapsPortion), HandleOutputChannelGetCustomFilterTaps);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetPreOutEqCustomFilterTapsPortion), HandlePreOutEqGetCustomFilterTaps);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetMuteAndPolarity), HandleOutputChannelGetMuteAndPolarity);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetOutputDampingValues), HandleOutputChannelGetOutputDampingValues);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.SetChannelGain), HandleOutputChannelSetChannelGain);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.SetChannelGain2), HandleOutputChannelSetChannelGain2);
            // This DSP4 ParametricFilter.SetGain goes to HandleOutputChannelSetGain. It is a
            // different type from the KDSP ParametricFilter.SetGain registered below, which goes
            // to HandleOutputChannelParametricFilterSetGain.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.ParametricFilter.SetGain), HandleOutputChannelSetGain);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.SetMuteAndPolarity), HandleOutputChannelSetMuteAndPolarity);
            // Crossover filters are read with a DSP4 command but written with the shared KDSP
            // crossover setters for alignment, enable, frequency and slope.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.CrossoverFilter.GetCrossoverFilter), HandleOutputChannelCrossoverFilterGetCrossoverFilter);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.CrossoverFilter.SetAlignment), HandleOutputChannelCrossoverFilterSetAlignment);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.CrossoverFilter.SetEnable), HandleOutputChannelCrossoverFilterSetEnable);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.CrossoverFilter.SetFrequency), HandleOutputChannelCrossoverFilterSetFrequency);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.CrossoverFilter.SetSlope), HandleOutputChannelCrossoverFilterSetSlope);
            // Parametric filters follow the crossover pattern: a DSP4 get command plus the shared
            // KDSP setters for enable, frequency, Q, gain, type and slope.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetParametricFilter), HandleOutputChannelGetParametricFilter);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.ParametricFilter.SetEnable), HandleOutputChannelParametricFilterSetEnable);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.ParametricFilter.SetFrequency), HandleOutputChannelParametricFilterSetFrequency);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.ParametricFilter.SetQ), HandleOutputChannelParametricFilterSetQ);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.ParametricFilter.SetGain), HandleOutputChannelParametricFilterSetGain);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.ParametricFilter.SetType), HandleOutputChannelParametricFilterSetType);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.ParametricFilter.SetSlope), HandleOutputChannelParametricFilterSetSlope);
            // The peak and power limiter namespaces reuse the simple names SetAttackTime,
            // SetDecayTime, SetEnable and SetThreshold. With both namespaces imported, a bare name
            // would be ambiguous (CS0104), so the full names are needed to keep the two apart.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PeakLimiter.GetPeakLimiter), HandleOutputChannelPeakLimiterGetPeakLimiter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PeakLimiter.SetAttackTime), HandleOutputChannelPeakLimiterSetAttackTime);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PeakLimiter.SetDecayTime), HandleOutputChannelPeakLimiterSetDecayTime);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PeakLimiter.SetEnable), HandleOutputChannelPeakLimiterSetEnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PeakLimiter.SetThreshold), HandleOutputChannelPeakLimiterSetThreshold);
            // Besides the shared limiter fields, the power limiter has a mode, a cross-limit
            // enable and a soft enable, each with its own handler.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PowerLimiter.GetPowerLimiter), HandleOutputChannelPowerLimiterGetPowerLimiter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PowerLimiter.SetAttackTime), HandleOutputChannelPowerLimiterSetAttackTime);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PowerLimiter.SetMode), HandleOutputChannelPowerLimiterSetMode);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PowerLimiter.SetCrossLimEnable), HandleOutputChannelPowerLimiterSetCrossLimEnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PowerLimiter.SetDecayTime), HandleOutputChannelPowerLimiterSetDecayTime);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PowerLimiter.SetEnable), HandleOutputChannelPowerLimiterSetEnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PowerLimiter.SetSoftEnable), HandleOutputChannelPowerLimiterSetSoftEnable);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.PowerLimiter.SetThreshold), HandleOutputChannelPowerLimiterSetThreshold);
            // GetMeters is a shared Common.Commands type, not a DSP4 one.
            m_CommandsRegistry.Add(typeof(Common.Commands.GetMeters), HandleGetMeters);
            // Input equalizer commands are the shared Common.Commands.InputEqualizer types. They
            // cover gain, delay, layer modes, a whole filter, individual filter fields and filter
            // removal.
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.GetGain), HandleInputEqualizerGetGain);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.GetDelay), HandleInputEqualizerGetDelay);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.GetFilter), HandleInputEqualizerGetFilter);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetGain), HandleInputEqualizerSetGain);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetDelay), HandleInputEqualizerSetDelay);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetLayersModes), HandleInputEqualizerSetLayersModes);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetFilter), HandleInputEqualizerSetFilter);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetFilterType), HandleInputEqualizerSetFilterType);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetFilterFrequency), HandleInputEqualizerSetFilterFrequency);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetFilterSlope), HandleInputEqualizerSetFilterSlope);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetFilterGain), HandleInputEqualizerSetFilterGain);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.SetFilterEnable), HandleInputEqualizerSetFilterEnable);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.RemoveFilter), HandleInputEqualizerRemoveFilter);
            // This command is a DSP4 Input type, but its handler is named and grouped with the
            // shared InputEqualizer handlers.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Input.SetFilterEnableAndValid), HandleInputEqualizerSetFilterEnableAndValid);
            m_CommandsRegistry.Add(typeof(Common.Commands.InputEqualizer.GetLayersModes), HandleInputEqualizerGetLayersModes);

            // Channel delay is read with a DSP4 command and written with the shared KDSP SetDelay.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetChannelDelay), HandleOutputChannelGetChannelDelay);
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.SetDelay), HandleOutputChannelSetChannelDelay);
            // There are two GetCustomFilterParameters types, a DSP4 output-channel one and a
            // shared CustomFilter one. They go to different handlers, so a request reaches
            // whichever handler matches its class.
            m_CommandsRegistry.Add(typeof(Common.Commands.CustomFilter.SetCustomFilter), HandleOutputChannelSetCustomFilter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.SetPreOutEqCustomFilter), HandleSetPreOutEqCustomFilter);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetCustomFilterParameters), HandleOutputChannelGetCustomFilterParameters);
            m_CommandsRegistry.Add(typeof(Common.Commands.CustomFilter.GetCustomFilterParameters), HandleGetCustomFilterParameters);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetPreOutEqCustomFilterParameters), HandlePreOutEqGetCustomFilterParameters);
            // Pre-output EQ gain, delay and mute-and-polarity each have a get/set pair.
            // GetPreOutEqDelay sits in the Output namespace rather than Output.Channel.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetPreOutEqGain), HandlePreOutEqGetGain);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.GetPreOutEqDelay), HandlePreOutEqGetDelay);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.GetPreOutEqMuteAndPolarity), HandlePreOutEqGetMuteAndPolarity);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.SetPreOutEqGain), HandlePreOutEqSetGain);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.SetPreOutEqDelay), HandlePreOutEqSetDelay);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.Output.Channel.SetPreOutEqMuteAndPolarity), HandlePreOutEqSetMuteAndPolarity);
            // Damping mode and damping factor are set through shared KDSP commands. The current
            // values are read through the DSP4 GetOutputDampingValues registered above.
            m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.SetDampingMode), HandleOutputChannelSetDampingMode);
			m_CommandsRegistry.Add(typeof(Common.Commands.KDSP.Channel.SetDampingFactor), HandleOutputChannelSetDampingFactor);
            // SetCustomerSpareArea is processed by HandleCustomerSpareArea, without the "Set"
            // prefix. The matching get command uses HandleGetCustomerSpareArea.
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.CustomerSpare.SetCustomerSpareArea), HandleCustomerSpareArea);
            m_CommandsRegistry.Add(typeof(Common.DSP4.Commands.CustomerSpare.GetCustomerSpareArea), HandleGetCustomerSpareArea);

        }
    }
}
