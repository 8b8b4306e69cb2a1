/*
 * Builds the table that links each command class to the static routine that serves it for this
 * protocol handler. InitializeCommandsRegistry fills the static m_CommandsRegistry. Each entry is
 * keyed by the Type object of one command class and holds one OutgoingHandlerCallback delegate.
 * Other code in the partial class looks a command up in this table, so a command type that is
 * never added here has no entry to find. The using aliases pin short prefixes such as KDSP, KFRONT
 * and PresetLocking to declarations under DalroVio.Audio.Common.Commands, so each typeof below
 * names exactly one command type.
 */
using System.Net.Sockets;
using DalroVio.Network;
using DalroVio.Entities;
using DalroVio.Audio;
using DalroVio.Audio.Network;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common;
using DalroVio.Audio.Network.Protocols.RCP;
using CustomFilter = DalroVio.Audio.Common.Commands.CustomFilter;
using DebugSection = DalroVio.Audio.Common.Commands.DebugSection;
using GlobalDelay = DalroVio.Audio.Common.Commands.GlobalDelay;
using Grouping = DalroVio.Audio.Common.Commands.Grouping;
using IEC60849 = DalroVio.Audio.Common.Commands.IEC60849;
using InputEqualizer = DalroVio.Audio.Common.Commands.InputEqualizer;
using KAESOP = DalroVio.Audio.Common.Commands.KAESOP;
using KDSP = DalroVio.Audio.Common.Commands.KDSP;
using KFRONT = DalroVio.Audio.Common.Commands.KFRONT;
using LoadImpedance = DalroVio.Audio.Common.Commands.LoadImpedance;
using PresetLocking = DalroVio.Audio.Common.Commands.PresetLocking;
using UserMemoryManagement = DalroVio.Audio.Common.Commands.UserMemoryManagement;

namespace DalroVio.Audio.Network.Protocols.RCP
{
    public sealed partial class KSeriesProtocolHandler : IProtocolHandler
    {
        #region Protocol commands
        /// <summary>
        /// Adds 114 pairs, one per command type, and every key in the list is a distinct type. The
        /// method is static and passes bare method groups to the delegate constructor, so every
        /// handler named here must be a static method; an instance method would not compile in this
        /// context. Keys come from typeof, so a lookup matches on the exact command type given
        /// here.
        /// </summary>
        private static void InitializeCommandsRegistry()
        {
            // General device commands with no prefix resolve through the imported namespaces.
            // Their keys stay separate from the prefixed types that share a short name, such as
            // this GetStatus against KDSP.GetStatus and KAESOP.GetStatus.
            m_CommandsRegistry.Add(typeof(GetInformation), new OutgoingHandlerCallback(GetInformationCommandHandler));
            m_CommandsRegistry.Add(typeof(GetStatus), new OutgoingHandlerCallback(GetStatusCommandHandler));
            m_CommandsRegistry.Add(typeof(SetChannelOutputAttenuation), new OutgoingHandlerCallback(SetChannelOutputAttenuationCommandHandler));
            m_CommandsRegistry.Add(typeof(SetOnOff), new OutgoingHandlerCallback(SetOnOffCommandHandler));
            m_CommandsRegistry.Add(typeof(SetChannelMute), new OutgoingHandlerCallback(SetChannelMuteCommandHandler));
            m_CommandsRegistry.Add(typeof(GetMeters), new OutgoingHandlerCallback(GetMetersCommandHandler));
            m_CommandsRegistry.Add(typeof(GetRecordedEvent), new OutgoingHandlerCallback(GetRecordedEventCommandHandler));
            // These KDSP types resolve through the KDSP alias. They are separate keys from the
            // PresetLocking.KDSP types further down, which sit under a different nesting and have
            // their own handlers.
            m_CommandsRegistry.Add(typeof(KDSP.GetStatus), new OutgoingHandlerCallback(GetKDSPStatusCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.SetStatus), new OutgoingHandlerCallback(SetKDSPStatusCommandHandler));
            m_CommandsRegistry.Add(typeof(SetInputRouting), new OutgoingHandlerCallback(SetInputRoutingCommandHandler));
            m_CommandsRegistry.Add(typeof(SetKParameters), new OutgoingHandlerCallback(SetKParametersCommandHandler));
            m_CommandsRegistry.Add(typeof(GetName), new OutgoingHandlerCallback(GetNameCommandHandler));
            m_CommandsRegistry.Add(typeof(SetName), new OutgoingHandlerCallback(SetNameCommandHandler));
            m_CommandsRegistry.Add(typeof(GetVoltages), new OutgoingHandlerCallback(GetVoltagesCommandHandler));
            // Settings nested under KDSP.Common act on the KDSP section as a whole rather than on
            // one channel. The combined SetInputProcessingEnableAndPowerLimitersLinking command is
            // routed to SetKDSPInputProcessingEnableCommandHandler.
            m_CommandsRegistry.Add(typeof(KDSP.Common.SetAES3Gain), new OutgoingHandlerCallback(SetKDSPAES3GainCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Common.SetAES3NoLinkBehaviour), new OutgoingHandlerCallback(SetKDSPAES3NoLinkBehaviourCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Common.SetSoundSpeed), new OutgoingHandlerCallback(SetKDSPSoundSpeedCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Common.SetChannelSource), new OutgoingHandlerCallback(SetKDSPSourceCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Common.SetInputProcessingEnableAndPowerLimitersLinking), new OutgoingHandlerCallback(SetKDSPInputProcessingEnableCommandHandler));
            // Per-channel KDSP settings give each property (damping factor, damping mode, delay,
            // gain and phase reverse) its own command type and its own handler. No single key here
            // covers several of these properties together.
            m_CommandsRegistry.Add(typeof(KDSP.Channel.SetDampingFactor), new OutgoingHandlerCallback(SetKDSPChannelDampingFactorCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.SetDampingMode), new OutgoingHandlerCallback(SetKDSPChannelDampingModeCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.SetDelay), new OutgoingHandlerCallback(SetKDSPChannelDelayCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.SetGain), new OutgoingHandlerCallback(SetKDSPChannelGainCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.SetPhaseReverse), new OutgoingHandlerCallback(SetKDSPChannelPhaseReverseCommandHandler));
            // The peak limiter and power limiter groups both use the names SetEnable,
            // SetAttackTime, SetDecayTime and SetThreshold. Because each name is nested under a
            // different class, the keys differ and each one maps to its own handler. Only the
            // power limiter also has SetMode.
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PeakLimiter.SetEnable), new OutgoingHandlerCallback(SetKDSPChannelPeakLimiterEnableCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PeakLimiter.SetAttackTime), new OutgoingHandlerCallback(SetKDSPChannelPeakLimiterAttackTimeCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PeakLimiter.SetDecayTime), new OutgoingHandlerCallback(SetKDSPChannelPeakLimiterDecayTimeCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PeakLimiter.SetThreshold), new OutgoingHandlerCallback(SetKDSPChannelPeakLimiterThresholdCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PowerLimiter.SetEnable), new OutgoingHandlerCallback(SetKDSPChannelPowerLimiterEnableCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PowerLimiter.SetAttackTime), new OutgoingHandlerCallback(SetKDSPChannelPowerLimiterAttackTimeCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PowerLimiter.SetDecayTime), new OutgoingHandlerCallback(SetKDSPChannelPowerLimiterDecayTimeCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PowerLimiter.SetThreshold), new OutgoingHandlerCallback(SetKDSPChannelPowerLimiterThresholdCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.PowerLimiter.SetMode), new OutgoingHandlerCallback(SetKDSPChannelPowerLimiterModeCommandHandler));
            // The crossover filter has four setters: enable, alignment, frequency and slope. Each
            // is a separate key with its own handler.
            m_CommandsRegistry.Add(typeof(KDSP.Channel.CrossoverFilter.SetEnable), new OutgoingHandlerCallback(SetKDSPChannelCrossoverFilterEnableCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.CrossoverFilter.SetAlignment), new OutgoingHandlerCallback(SetKDSPChannelCrossoverFilterAlignmentCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.CrossoverFilter.SetFrequency), new OutgoingHandlerCallback(SetKDSPChannelCrossoverFilterFrequencyCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.CrossoverFilter.SetSlope), new OutgoingHandlerCallback(SetKDSPChannelCrossoverFilterSlopeCommandHandler));
            // The parametric filter has six setters. Besides enable, gain, frequency and slope, it
            // adds SetQ and SetType, and each of these maps to its own handler.
            m_CommandsRegistry.Add(typeof(KDSP.Channel.ParametricFilter.SetEnable), new OutgoingHandlerCallback(SetKDSPChannelParametricFilterEnableCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.ParametricFilter.SetGain), new OutgoingHandlerCallback(SetKDSPChannelParametricFilterGainCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.ParametricFilter.SetFrequency), new OutgoingHandlerCallback(SetKDSPChannelParametricFilterFrequencyCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.ParametricFilter.SetSlope), new OutgoingHandlerCallback(SetKDSPChannelParametricFilterSlopeCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.ParametricFilter.SetQ), new OutgoingHandlerCallback(SetKDSPChannelParametricFilterQCommandHandler));
            m_CommandsRegistry.Add(typeof(KDSP.Channel.ParametricFilter.SetType), new OutgoingHandlerCallback(SetKDSPChannelParametricFilterTypeCommandHandler));
            // KFRONT commands cover presets, the on-screen message, device identification, base
            // values and lock status. Each is routed to a handler of its own.
            m_CommandsRegistry.Add(typeof(KFRONT.GetAvailablePresets), new OutgoingHandlerCallback(GetAvailablePresetsCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.GetPresetName), new OutgoingHandlerCallback(GetPresetNameCommandHandler));
            // SaveCurrentPreset, LoadPreset and DeletePreset map to handlers whose names begin
            // with Get. Only the pairing made here decides which routine serves each of these
            // commands.
            m_CommandsRegistry.Add(typeof(KFRONT.SaveCurrentPreset), new OutgoingHandlerCallback(GetSavePresetCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.LoadPreset), new OutgoingHandlerCallback(GetLoadPresetCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.DeletePreset), new OutgoingHandlerCallback(GetDeletePresetCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.SetOnScreenMessage), new OutgoingHandlerCallback(SetOnScreenMessageCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.SetPresetName), new OutgoingHandlerCallback(SetPresetNameCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.IdentifyDevice), new OutgoingHandlerCallback(IdentifyDeviceCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.SetBaseValues), new OutgoingHandlerCallback(SetBaseValuesCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.GetBaseValues), new OutgoingHandlerCallback(GetBaseValuesCommandHandler));
            // The preset password change and the lock status get and set are wired as three
            // independent entries. Nothing in this table ties one of them to another.
            m_CommandsRegistry.Add(typeof(KFRONT.ChangePasswordPreset), new OutgoingHandlerCallback(ChangePasswordPresetCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.SetLockStatus), new OutgoingHandlerCallback(SetLockStatusCommandHandler));
            m_CommandsRegistry.Add(typeof(KFRONT.GetLockStatus), new OutgoingHandlerCallback(GetLockStatusCommandHandler));
            // KAESOP covers status, parameters, network configuration and firmware transfer. Its
            // GetStatus key is distinct from the general GetStatus and KDSP.GetStatus entries.
            m_CommandsRegistry.Add(typeof(KAESOP.GetStatus), new OutgoingHandlerCallback(GetKAESOPStatusCommandHandler));
            m_CommandsRegistry.Add(typeof(KAESOP.GetParameters), new OutgoingHandlerCallback(GetKAESOPParametersCommandHandler));
            // SetParameters and SetNetworkConfig below both point to
            // SetKAESOParametersCommandHandler. That one routine can therefore be reached through
            // either key and receives both command types.
            m_CommandsRegistry.Add(typeof(KAESOP.SetParameters), new OutgoingHandlerCallback(SetKAESOParametersCommandHandler));
            m_CommandsRegistry.Add(typeof(KAESOP.SetNetworkConfig), new OutgoingHandlerCallback(SetKAESOParametersCommandHandler));
            // Copying a firmware block and writing the firmware are separate command types with
            // separate handlers. This table does not link the two.
            m_CommandsRegistry.Add(typeof(KAESOP.CopyFirmwareBlock), new OutgoingHandlerCallback(CopyFirmwareBlockCommandHandler));
            m_CommandsRegistry.Add(typeof(KAESOP.WriteFirmware), new OutgoingHandlerCallback(WriteFirmwareCommandHandler));
            // Input equalizer filter commands set either a whole filter or one field of it
            // (enable, frequency, slope, gain or type). Each form has its own key.
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetFilter), new OutgoingHandlerCallback(SetInputEqFilterCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetFilterEnable), new OutgoingHandlerCallback(SetInputEqFilterEnableCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetFilterFrequency), new OutgoingHandlerCallback(SetInputEqFilterFreqCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetFilterSlope), new OutgoingHandlerCallback(SetInputEqFilterSlopeCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetFilterGain), new OutgoingHandlerCallback(SetInputEqFilterGainCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetFilterType), new OutgoingHandlerCallback(SetInputEqFilterTypeCommandHandler));
            // Handlers named Handle... are wired the same way as the ...CommandHandler ones. The
            // naming difference has no effect on how they are registered or looked up.
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetLayersModes), new OutgoingHandlerCallback(HandleSetInputEqualizerLayersModes));
            m_CommandsRegistry.Add(typeof(InputEqualizer.RemoveFilter), new OutgoingHandlerCallback(RemoveInputEqFilterCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.RemoveFilters), new OutgoingHandlerCallback(RemoveInputEqFiltersCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.GetFilter), new OutgoingHandlerCallback(GetInputEqFilterCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.GetEnabledFilters), new OutgoingHandlerCallback(GetInputEqEnabledFiltersCommandHandler));
            // Gain and delay are set through the Handle... routines but read back through handlers
            // named GetInputEq...CommandHandler. So each value's set and get are served by two
            // differently named methods.
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetGain), new OutgoingHandlerCallback(HandleSetInputEqualizerGain));
            m_CommandsRegistry.Add(typeof(InputEqualizer.SetDelay), new OutgoingHandlerCallback(HandleSetInputEqualizerDelay));
            m_CommandsRegistry.Add(typeof(InputEqualizer.GetInputGain), new OutgoingHandlerCallback(GetInputEqGainCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.GetInputDelay), new OutgoingHandlerCallback(GetInputEqDelayCommandHandler));
            // GetCRC and GetFilterCRC are separate command types, each with its own handler.
            m_CommandsRegistry.Add(typeof(InputEqualizer.GetCRC), new OutgoingHandlerCallback(GetInputEqCRCCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.GetFilterCRC), new OutgoingHandlerCallback(GetInputEqFilterCRCCommandHandler));
            // GetLayersMode and GetLayersModes are two distinct types that differ only by a final
            // s. They map to GetInputEqLayersModesCommandHandler and
            // HandleGetInputEqualizerLayersModes respectively, so swapping the keys would send
            // each command to the other routine.
            m_CommandsRegistry.Add(typeof(InputEqualizer.GetLayersMode), new OutgoingHandlerCallback(GetInputEqLayersModesCommandHandler));
            m_CommandsRegistry.Add(typeof(InputEqualizer.GetLayersModes), new OutgoingHandlerCallback(HandleGetInputEqualizerLayersModes));
            // Load impedance data is requested as four separate arrays: frequency, module, phase
            // and variance. Each array has its own command type and handler.
            m_CommandsRegistry.Add(typeof(LoadImpedance.GetFrequencyArray), new OutgoingHandlerCallback(GetLoadImpedanceFrequencyArrayCommandHandler));
            m_CommandsRegistry.Add(typeof(LoadImpedance.GetLoadModuleArray), new OutgoingHandlerCallback(GetLoadImpedanceModuleArrayCommandHandler));
            m_CommandsRegistry.Add(typeof(LoadImpedance.GetLoadPhaseArray), new OutgoingHandlerCallback(GetLoadImpedancePhaseArrayCommandHandler));
            m_CommandsRegistry.Add(typeof(LoadImpedance.GetVarianceArray), new OutgoingHandlerCallback(GetLoadImpedanceVarianceArrayCommandHandler));
            // General preset locking has a matching set and get pair.
            m_CommandsRegistry.Add(typeof(PresetLocking.SetGeneralLocking), new OutgoingHandlerCallback(SetGeneralLockingCommandHandler));
            m_CommandsRegistry.Add(typeof(PresetLocking.GetGeneralLocking), new OutgoingHandlerCallback(GetGeneralLockingCommandHandler));
            // These types are nested under PresetLocking.KDSP, a different path from the KDSP
            // alias used above. Common and channel locking each have a get and a set entry.
            m_CommandsRegistry.Add(typeof(PresetLocking.KDSP.GetCommonLocking), new OutgoingHandlerCallback(GetDSPCommonLockingCommandHandler));
            m_CommandsRegistry.Add(typeof(PresetLocking.KDSP.GetChannelLocking), new OutgoingHandlerCallback(GetDSPChannelLockingCommandHandler));
            m_CommandsRegistry.Add(typeof(PresetLocking.KDSP.SetChannelLocking), new OutgoingHandlerCallback(SetKDSPChannelLockingCommandHandler));
            m_CommandsRegistry.Add(typeof(PresetLocking.KDSP.SetCommonLocking), new OutgoingHandlerCallback(SetKDSPCommonLockingCommandHandler));
            // User memory offers a read, a write and a CRC read. Each is a separate key.
            m_CommandsRegistry.Add(typeof(UserMemoryManagement.GetUserMemory), new OutgoingHandlerCallback(GetUserMemoryCommandHandler));
            m_CommandsRegistry.Add(typeof(UserMemoryManagement.SetUserMemory), new OutgoingHandlerCallback(SetUserMemoryCommandHandler));
            m_CommandsRegistry.Add(typeof(UserMemoryManagement.GetUserMemoryCRC), new OutgoingHandlerCallback(GetUserMemoryCRCCommandHandler));
            // KDSP.GetMeters is added here, away from the other KDSP entries, and is distinct from
            // the general GetMeters key. Its position in the list does not change which handler it
            // maps to.
            m_CommandsRegistry.Add(typeof(KDSP.GetMeters), new OutgoingHandlerCallback(GetDSPMetersCommandHandler));
            // The debug section has one get and one set entry.
            m_CommandsRegistry.Add(typeof(DebugSection.GetDebugSection), new OutgoingHandlerCallback(GetDebugSectionCommandHandler));
            m_CommandsRegistry.Add(typeof(DebugSection.SetDebugSection), new OutgoingHandlerCallback(SetDebugSectionCommandHandler));
            // Custom filter parameters and taps are read through separate commands. A single
            // SetCustomFilter entry covers the write, and the taps CRC has its own read.
            m_CommandsRegistry.Add(typeof(CustomFilter.GetCustomFilterParameters), new OutgoingHandlerCallback(GetCustomFilterParametersCommandHandler));
            m_CommandsRegistry.Add(typeof(CustomFilter.GetCustomFilterTaps), new OutgoingHandlerCallback(GetCustomFilterTapsCommandHandler));
            m_CommandsRegistry.Add(typeof(CustomFilter.SetCustomFilter), new OutgoingHandlerCallback(SetCustomFilterCommandHandler));
            m_CommandsRegistry.Add(typeof(CustomFilter.GetCustomFilterTapsCRC), new OutgoingHandlerCallback(GetCustomFilterTapsCRCCommandHandler));
            // GetGroupsData and SetGroupsData are routed to handlers named GroupsParameters. The
            // base group and group filter data have their own get and set pairs below.
            m_CommandsRegistry.Add(typeof(Grouping.GetGroupsData), new OutgoingHandlerCallback(GetGroupsParametersCommandHandler));
            m_CommandsRegistry.Add(typeof(Grouping.SetGroupsData), new OutgoingHandlerCallback(SetGroupsParametersCommandHandler));
            m_CommandsRegistry.Add(typeof(Grouping.GetBaseGroupData), new OutgoingHandlerCallback(GetBaseGroupDataCommandHandler));
            m_CommandsRegistry.Add(typeof(Grouping.GetGroupFiltersData), new OutgoingHandlerCallback(GetGroupFiltersDataCommandHandler));
            m_CommandsRegistry.Add(typeof(Grouping.SetBaseGroupData), new OutgoingHandlerCallback(SetBaseGroupDataCommandHandler));
            m_CommandsRegistry.Add(typeof(Grouping.SetGroupFiltersData), new OutgoingHandlerCallback(SetGroupFiltersDataCommandHandler));
            // IEC60849 commands cover parameters, their CRC and readings. Each is registered under
            // its own type.
            m_CommandsRegistry.Add(typeof(IEC60849.GetParameters), new OutgoingHandlerCallback(GetIEC60849ParametersCommandHandler));
            m_CommandsRegistry.Add(typeof(IEC60849.SetParameters), new OutgoingHandlerCallback(SetIEC60849ParametersCommandHandler));
            m_CommandsRegistry.Add(typeof(IEC60849.GetParametersCRC), new OutgoingHandlerCallback(GetIEC60849ParametersCRCCommandHandler));
            m_CommandsRegistry.Add(typeof(IEC60849.GetReadings), new OutgoingHandlerCallback(GetIEC60849ReadingsCommandHandler));
            // Global delay has a setter and two getters, singular and plural, that are separate
            // types with separate handlers.
            m_CommandsRegistry.Add(typeof(GlobalDelay.SetGlobalDelay), new OutgoingHandlerCallback(SetGlobalDelayCommandHandler));
            m_CommandsRegistry.Add(typeof(GlobalDelay.GetGlobalDelay), new OutgoingHandlerCallback(GetGlobalDelayCommandHandler));
            // This is the last pair added. Any command type not listed in this method has no
            // handler in the registry.
            m_CommandsRegistry.Add(typeof(GlobalDelay.GetGlobalDelays), new OutgoingHandlerCallback(GetGlobalDelaysCommandHandler));
        }
        #endregion
    }
}
