/*
 * Gathers the amplifier's alarm sources into alarm sentries, and adds speaker-to-dictionary
 * conversion, paste compatibility checks and the list of generator queriers to this partial Flexa
 * class. GetAlarmsSentries is a lazy iterator. It sorts power-supply, digital-board,
 * amplifier-block and way components into category lists, yielding harmonica, input-clip and
 * per-way sentries along the way. It then turns each non-empty category into one combined sentry
 * and ends with the link-state sentry. CanPaste checks model compatibility first, then, when any
 * input processing line has groups active, requires the pasted internal routing state to match the
 * current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.GPI;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Localization;
using DalroVio.DataMining.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Events.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Models.Flexa
{
    public abstract partial class Flexa : SynchronizableEntity,
        IAuthenticatedDevice,
        IIsInErrorDevice,
        IProvideCommandRetries,
        IFirmwareVersionsAwareComponentContainer,
        IComponentContainer,
        IStatusAware,
        IViewModelable,
        IProvideViewModelGroupId,
        IProvideFirmwareVersions,
        IFeatureable,
        IReconfigurableEntity,
        IProvideInputSourceGroups,
        ISupportStandby,
        INotifyPropertyChanged,
        IResetAware,
        ISupportLazyPiratePattern,
        INeedDetachTask,
        IProvideGPI,
        IEntityGeneratorQuerierHost,
        ICheckCanPaste,
        IGroupableEntity,
        IEntity,
        IProvideUniqueId,
        ISupportReset,
        IProvideName,
        ISupportEventDrivenCondition,
        IProvideEventSourceType,
        IProvideDeviceFamilyID,
        IProvideMainsLimit,
        IProvideUpdatingState,
        INeedCurrentSettingStatusModelId,
        IMainAutoTesets,
        ICanDoAutoTests,
        INeedRelinkGroup,
        IProvideVExtPresence,
        IProvideTemperature,
        IProvideTemperatureThresholds,
        IProvideMainsPresence,
        IProvideMacAddress,
        IProvideDspEnable,
        IHaveAudioProcessing,
        IProvideSystemListChannels,
        ISupportArmoniaRemoteAPI,
        IHaveSpeaker,
        IProvideTrackedData,
        IProvideDanteInfo,
        IRemoteableEntity,
        ICommandProducer,
        IProvideCommunicationAddress,
        IProvideDanteOuts,
        Interfaces.IHaveDynamicWifiSupport,
        ISupportUnitReplacement,
        IProvideSilentModeEnable,
        IProvideEcoMode,
        IProvidePtpDomain,
        IProvideDisplayModeEnable,
        IProvideActiveSourcesStatus,
        IInstSysDevice,
        IInstSysStatusAware<DalroVio.Audio.Common.InstallSys.Statuses.DeviceStatus>,
        IZoneableEntity,
        IRequireInternalZoneSceneUpdate,
        IRequireInternalSpeakerSceneUpdate,
        ICheckSupportForSources,
        IProvideNetworkConfig,
        IProvideNetworkApplying,
        IProvidePortConfig,
        IPresetManageableEx,
        IPresetManageable,
        ISupportPresetLoad,
        ISupportPresetSave,
        ISupportPresetLock,
        ISupportPresetImport,
        ISupportPresetManagement,
        IProvideCurrentPresetInfo,
        ISupportPresetModified,
        IMyPresetsAreSnapshots,
        IProvideMainOutputMeters,
        IProvideWaysCount,
        IProvideMainMute,
        IProvideMainInputMeters,
        ISupportSpeakerMatrix,
        IProvideMainPolarity,
        IProvideMainInputEqualizers,
        ISupportTuneSystemTest,
        IProvideMainImpedance,
        IProvideMainDampingControls,
        IProvideMainShadings,
        IProvideMainGains,
        IProvideMainDelays,
        ISupportWsMatch,
        IProvideGpiWrappers,
        ISupportConfigInput,
        IProvideWsMutes,
        ISupportWorkspaceMainsControl,
        IProvideMainsPhases,
        IProvideInputInfo,
        IProvideInputSourceLines,
        IBridgeableContainer
    {
        /// <summary>
        /// Gets the alarm sentries of the amplifier.
        /// </summary>
        /// <param name="includeWays">
        /// true to include the alarms of the ways.
        /// </param>
        /// <returns>
        /// The alarm sentries.
        /// </returns>
        public IEnumerable<AlarmSentry> GetAlarmsSentries(bool includeWays)
        {
            // Each list collects (component, converter) pairs for one alarm category. A category
            // becomes at most one combined sentry after the way loop, and only if its list is
            // non-empty. Converters let one component feed several categories with different tests
            // on the same value.
            List<(IRemoteComponent, AlarmSentry.Converter)> hwFaultComponents = new List<(IRemoteComponent, AlarmSentry.Converter)>();
            List<(IRemoteComponent, AlarmSentry.Converter)> overTempComponents = new List<(IRemoteComponent, AlarmSentry.Converter)>();
            List<(IRemoteComponent, AlarmSentry.Converter)> highTempComponents = new List<(IRemoteComponent, AlarmSentry.Converter)>();
            List<(IRemoteComponent, AlarmSentry.Converter)> dspLoadAlarmComponents = new List<(IRemoteComponent, AlarmSentry.Converter)>();
            List<(IRemoteComponent, AlarmSentry.Converter)> dspLoadWarningComponents = new List<(IRemoteComponent, AlarmSentry.Converter)>();
            List<(IRemoteComponent, AlarmSentry.Converter)> noMainsComponents = new List<(IRemoteComponent, AlarmSentry.Converter)>();
            List<(IRemoteComponent, AlarmSentry.Converter)> mainsWarningComponents = new List<(IRemoteComponent, AlarmSentry.Converter)>();
            List<(IRemoteComponent, AlarmSentry.Converter)> mainsFaultComponents = new List<(IRemoteComponent, AlarmSentry.Converter)>();

            // Reading the property once into a local means the null check and every Add below use
            // the same instance.
            PowerSupply powerSupply = PowerSupply;
            if (powerSupply != null)
            {
                hwFaultComponents.Add((powerSupply.AdConverterAlarmStatus, AlarmSentry.NoConvert));
                hwFaultComponents.Add((powerSupply.DaConverterAlarmStatus, AlarmSentry.NoConvert));
                hwFaultComponents.Add((powerSupply.VAuxAlarmStatus, AlarmSentry.NoConvert));
                hwFaultComponents.Add((powerSupply.FanAlarmStatus, AlarmSentry.NoConvert));
                // Any fan value other than FanStatus.Ok counts as a fault, including a value that
                // is not a FanStatus at all, such as null.
                hwFaultComponents.Add((powerSupply.FanStatus,
                    new AlarmSentry.Converter(x => !(x is FanStatus fanStatus && fanStatus == FanStatus.Ok))));
                // MainsStatus feeds four categories, each with its own test: HardwareFault here,
                // NotPresent for no-mains, Warning for mains warning and a range for mains fault,
                // so which categories a reading raises depends on its value.
                hwFaultComponents.Add((powerSupply.MainsStatus,
                    new AlarmSentry.Converter(x => x is MainsStatus mainsStatus && mainsStatus == MainsStatus.HardwareFault)));

                overTempComponents.Add((powerSupply.HighOverTemperatureAlarmStatus, AlarmSentry.NoConvert));
                overTempComponents.Add((powerSupply.TempAlarmStatus, AlarmSentry.NoConvert));
                // Only the OverTemperature power-supply status counts here; any other status
                // leaves this entry false.
                overTempComponents.Add((powerSupply.Status,
                    new AlarmSentry.Converter(x => x is PowerSupplyStatus status && status == PowerSupplyStatus.OverTemperature)));

                // The moderate over-temperature alarm goes to the high-temperature list, which the
                // merged temperature sentry below evaluates apart from the over-temperature list.
                highTempComponents.Add((powerSupply.ModerateOverTemperatureAlarmStatus, AlarmSentry.NoConvert));

                noMainsComponents.Add((powerSupply.MainsStatus,
                    new AlarmSentry.Converter(x => x is MainsStatus mainsStatus && mainsStatus == MainsStatus.NotPresent)));

                mainsWarningComponents.Add((powerSupply.MainsStatus,
                    new AlarmSentry.Converter(x => x is MainsStatus mainsStatus && mainsStatus == MainsStatus.Warning)));
                mainsWarningComponents.Add((powerSupply.MainsPhasesAlarmStatus, AlarmSentry.NoConvert));

                // Inclusive range in the MainsStatus enum's numeric order: OverVoltage,
                // FrequencyFault and every member between them count as a mains fault, so
                // reordering the enum changes this test.
                mainsFaultComponents.Add((powerSupply.MainsStatus,
                    new AlarmSentry.Converter(x => x is MainsStatus mainsStatus
                                                   && mainsStatus >= MainsStatus.OverVoltage
                                                   && mainsStatus <= MainsStatus.FrequencyFault)));
            }

            Digi digi = Digi;
            if (digi != null)
            {
                overTempComponents.Add((digi.TempAlarmStatus, AlarmSentry.NoConvert));
                // The DSP operating state is read as a bit set. Bit 0 (value 1) raises the load
                // alarm and bit 1 (value 2) raises the load warning, so a value of 3 raises both
                // and 0 raises neither.
                dspLoadAlarmComponents.Add((digi.DspOperatingState,
                    new AlarmSentry.Converter(x => ((int)x & 1) != 0)));
                dspLoadWarningComponents.Add((digi.DspOperatingState,
                    new AlarmSentry.Converter(x => ((int)x & 2) != 0)));
            }

            // Only the generic hardware fault of the amplifier block is added, and it goes to the
            // hardware-fault list.
            FlexaWrapper amplifierBlock = m_amplifierBlock;
            if (amplifierBlock != null)
                hwFaultComponents.Add((amplifierBlock.GenericHwFault, AlarmSentry.NoConvert));

            HarmonicaBlock harmonica = Harmonica;
            // The harmonica sentry is built only when the block exists and the model implements
            // ISupportHarmonica. It is yielded immediately rather than collected into a category.
            if (harmonica != null && Model is ISupportHarmonica)
            {
                yield return new AlarmSentry(
                    new IRemoteComponent[] { harmonica.IsEnabled, harmonica.IsPresent, harmonica.IsUpdateEnabled },
                    new AlarmEvaluator<object>(x =>
                    {
                        // The evaluator takes the watched values as one enumerable and treats them
                        // by position as enabled, present and update-enabled, matching the array
                        // above. Non-bool items are dropped, so fewer than three bools gives None.
                        List<bool> values = ((IEnumerable)x).OfType<bool>().ToList();
                        if (values.Count < 3)
                            return AlarmSeverity.None;

                        bool isEnabled = values[0];
                        bool isPresent = values[1];
                        bool isUpdateEnabled = values[2];
                        // Alarm only when the harmonica is enabled, not present and not
                        // update-enabled: (true, false, false) gives Alarm, while (true, true,
                        // false) or (false, false, false) gives None.
                        if (!isEnabled || isPresent || isUpdateEnabled)
                            return AlarmSeverity.None;

                        return AlarmSeverity.Alarm;
                    }),
                    TextKeyExtensions.GetString(TextKeysFlexa.HarmonicaNotDetected));
            }

            InputSource inputSource = InputSource;
            if (inputSource != null)
            {
                // One clip sentry per signal source, with its text built by formatting InputXClip
                // with the source description.
                foreach (ISignalSource source in inputSource.Sources)
                {
                    yield return new AlarmSentry(source.SignalClip,
                        new AlarmEvaluator<object>(AlarmSentry.BoolEvaluator),
                        string.Format(TextKeyExtensions.GetString(TextKeysFlexa.InputXClip), source.Description));
                }
            }

            ObservableCollection<Way> ways = Ways;
            // With includeWays false, all way components and way sentries are skipped, so the
            // temperature sentry covers only the power supply and digital board.
            if (ways != null && includeWays)
            {
                foreach (Way way in ways)
                {
                    // These Adds must run before the merged temperature sentry is built after this
                    // loop, because that sentry takes the list contents and counts when it is
                    // created.
                    overTempComponents.Add((way.TemperatureAlarm, AlarmSentry.NoConvert));
                    overTempComponents.Add((way.ThermalProtection, AlarmSentry.NoConvert));
                    highTempComponents.Add((way.SoaThermalAlarm, AlarmSentry.NoConvert));

                    // Each way's own sentries are forwarded here, with includeWays passed as
                    // false.
                    foreach (AlarmSentry sentry in way.GetAlarmsSentries(false))
                        yield return sentry;
                }
            }

            // Hardware faults from the power supply and amplifier block are combined into one
            // sentry with a fixed description.
            if (hwFaultComponents.Count > 0)
                yield return CreateAlarmSentry(hwFaultComponents, TextKeyExtensions.GetString(TextKeysAudioModels.HwFaultAlarm), false);

            (IRemoteComponent, AlarmSentry.Converter)[] temperatureComponents = overTempComponents.Merge(highTempComponents).ToArray();
            // The two list counts given to the evaluator describe how the merged array splits
            // between over- and high-temperature entries, so they must agree with what Merge
            // produces.
            if (temperatureComponents.Length != 0)
            {
                // The description is chosen from the severity: Warning shows the high-temperature
                // text, and any other severity shows the over-temperature text.
                yield return new AlarmSentry(temperatureComponents,
                    AlarmSentry.GetMultiBoolArrayEvaluator(overTempComponents.Count, highTempComponents.Count),
                    new AlarmSentry.DescriptionEvaluator(severity => severity == AlarmSeverity.Warning
                        ? TextKeyExtensions.GetString(TextKeysAudioModels.HighTemperatureAlarm)
                        : TextKeyExtensions.GetString(TextKeysAudioModels.OverTemperatureAlarm)));
            }

            // DSP load alarm and warning come from the same operating-state component, tested on
            // different bits, and yield separate sentries.
            if (dspLoadAlarmComponents.Count > 0)
                yield return CreateAlarmSentry(dspLoadAlarmComponents, TextKeyExtensions.GetString(TextKeysFlexa.DspLoadAlarm), false);

            if (dspLoadWarningComponents.Count > 0)
                yield return CreateAlarmSentry(dspLoadWarningComponents, TextKeyExtensions.GetString(TextKeysFlexa.DspLoadWarning), false);

            // The three mains categories get separate sentries, and only the mains-warning one
            // passes true as the last CreateAlarmSentry argument.
            if (noMainsComponents.Count > 0)
                yield return CreateAlarmSentry(noMainsComponents, TextKeyExtensions.GetString(AudioCommonTextKeys.MainsMissing), false);

            if (mainsWarningComponents.Count > 0)
                yield return CreateAlarmSentry(mainsWarningComponents, TextKeyExtensions.GetString(AudioCommonTextKeys.MainsWarning), true);

            if (mainsFaultComponents.Count > 0)
                yield return CreateAlarmSentry(mainsFaultComponents, TextKeyExtensions.GetString(AudioCommonTextKeys.MainsFault), false);

            // Always yielded last, even when no other component exists. It watches this entity's
            // LinkState property and reports Alarm only for LinkState.Disconnected.
            yield return new AlarmSentry(this, "LinkState",
                new AlarmEvaluator<object>(x => (LinkState)x == LinkState.Disconnected ? AlarmSeverity.Alarm : AlarmSeverity.None),
                TextKeyExtensions.GetString(AudioCommonTextKeys.Offline));
        }

        /// <summary>
        /// Simulate virtual meters.
        /// </summary>
        /// <param name="synchronous">
        /// true to synchronous.
        /// </param>
        public void SimulateVirtualMeters(bool synchronous)
        {
            // Code proper of Flexa Amplifier
            simulateVirtualFastMeter(true, synchronous);
        }

        #region Speaker <--> Dictionary

        // Converts the speaker at speakerIndex to a string dictionary with StatusOperation.Set,
        // using a new helper on each call.
        public Dictionary<string, string> SpeakerToV2Dictionary(int speakerIndex)
        {

            FlexaSpeakerV2DictionaryConversionHelper converter = new FlexaSpeakerV2DictionaryConversionHelper();
            return converter.SpeakerToDictionary(this, speakerIndex, StatusOperation.Set);
        }

        /// <summary>
        /// Dictionaries the to speaker.
        /// </summary>
        /// <param name="preset">
        /// The preset.
        /// </param>
        public AudioSystemStatusEntity V2DictionaryToSpeaker(Dictionary<string, string> preset)
        {
            // Reverses SpeakerToV2Dictionary: the helper reads the preset dictionary against this
            // amplifier and returns the resulting status entity.
            FlexaSpeakerV2DictionaryConversionHelper converter = new FlexaSpeakerV2DictionaryConversionHelper();
            return converter.DictionaryToSpeaker(preset, this);
        }
        #endregion

        #region ICheckCanPaste Members
        /// <summary>
        /// -- Checks whether the source settings can be pasted on this entity.
        /// </summary>
        /// <param name="source">
        /// -- The source settings to be pasted.
        /// </param>
        /// <param name="originModel">
        /// -- Origin model.
        /// </param>
        /// <returns>
        /// -- The result of the verification.
        /// </returns>
        /// <remarks>
        /// -- Checks whether the source settings can be pasted on this entity.
        /// </remarks>
        public CanPasteResult CanPaste(object source, IEntityModel originModel)
        {
            // Anything that is not an AudioSystemStatusEntity is not checked here and is reported
            // as Ready.
            if (!(source is AudioSystemStatusEntity sourceSettings))
                return CanPasteResult.Ready;

            bool isModelCompatible = true;

            // Matching model ids skip the type check. Only when they differ is originModel's type
            // tested through IsAncestorAssignableFrom, with a filter matching types that are not
            // assignable to IEntityModel.
            if (sourceSettings.ModelId != Model.UniqueId)
                isModelCompatible = Model.GetType().
IsAncestorAssignableFrom(originModel.GetType(),
                                         t => !typeof(IEntityModel).IsAssignableFrom(t));
            // -- Models are incompatible.
            if (!isModelCompatible)
                return CanPasteResult.ModelsIncompatible;

            // -- For Flexa check the state of Internal Routing of original and destinetion preset
            if (m_amplifierBlock.InputProcessing.ProcessingLines.OfType<InputProcessingLine>().Any(p => p.GroupsActive))
            {
                // The pasted settings' internal routing state is looked up first by the lowercased
                // routing block id, then by the lowercased configuration name.
                Dictionary<string, object> originalTypeRegistry = sourceSettings.Status.Registry;

                // If either lookup misses, this default is what gets compared with the current
                // routing state below.
                string originalInternalRoutingStatus = "";
                if (originalTypeRegistry.TryGetValue(m_amplifierBlock.InternalRouting.Id.ToLower(), out BaseStatus intRouter))
                {
                    Dictionary<string, object> originalRouterRegistry = intRouter.Registry;
                    if (originalRouterRegistry.TryGetValue(m_amplifierBlock.InternalRouting.Configuration.Name.ToLower(), out string router))
                        originalInternalRoutingStatus = router;
                }

                // Any difference between the current editable routing state and the pasted one
                // blocks the paste. The string comparison is ordinal, so a difference in case
                // alone also triggers the safety result.
                if (m_amplifierBlock.InternalRouting.Configuration.EditableState !=
                    originalInternalRoutingStatus)
                    return CanPasteResult.InternalRoutingSafetyTriggered;
            }

            // -- Verification passed.
            return CanPasteResult.Ready;
        }

        #endregion

        #region IEntityGeneratorQuerierHost Members
        /// <summary>
        /// -- Gets a list of all the Queriers.
        /// </summary>
        /// <returns>
        /// -- A list of all the Entity Queriers.
        /// </returns>
        /// <remarks>
        /// -- Use this method provided by Entity Generator System Interface to get queriers of all the GreyBoxes
        /// inside amplifier.
        /// </remarks>
        public IEnumerable<Object> GetGeneratorQueriers()
        {
            // Where is lazy, so the blocks are filtered only when the caller enumerates the
            // result, against the collection as it is at that time.
            return m_amplifierBlock.InputProcessing.Blocks.Where(x => x is IEntityGeneratorQuerier);
        }

        #endregion
    }
}
