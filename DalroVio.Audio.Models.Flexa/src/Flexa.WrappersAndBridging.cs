/*
 * Builds, rebuilds, relabels and disposes the per-channel component wrappers of a Flexa device,
 * and passes way bridge and unbridge requests on to SpeakersConfigurationHelper. The two InitFrom
 * helpers turn input processing lines or ways into wrappers, each with a compacted display index
 * and a RealGlobalIndex. The rebuild hooks refresh only the wrapper sets that a bridge or speaker
 * change affects. UpdateWrappersDescription later finds wrappers by that RealGlobalIndex. The
 * bridge methods first require the model to implement ISupportBridge, then reduce the chosen ways
 * to the lowest and highest GlobalIndex.
 */
namespace DalroVio.Audio.Models.Flexa
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using DalroVio.Entities;
    using DalroVio.Entities.Firmware;
    using DalroVio.Entities.Grouping;
    using DalroVio.Entities.Interfaces;
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Flexa;
    using DalroVio.Audio.Common.InstallSys;
    using DalroVio.Audio.Common.InstallSys.Statuses;
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Audio.Entities;
    using DalroVio.Audio.Entities.Features;
    using DalroVio.Audio.Entities.GPI;
    using DalroVio.Audio.Entities.Interfaces;
    using DalroVio.Audio.Entities.Presets;
    using DalroVio.Audio.Entities.Wrappers;
    using DalroVio.Audio.Common.Windows.Zones;
    using DalroVio.Audio.Entities.AutoTests;
    using DalroVio.Audio.Entities.InstallSys;
    using DalroVio.Audio.Entities.Wrappers.Interfaces;
    using DalroVio.Audio.Models.Flexa.Blocks;
    using DalroVio.Audio.Models.Flexa.Helpers;
    using DalroVio.Audio.Models.Flexa.Interfaces;
    using DalroVio.Collections;
    using DalroVio.DataMining.Interfaces;
    using DalroVio.Interfaces;
    using DalroVio.Extensions;
    using DalroVio.WebSDK.SpeakerMate;
    using DalroVio.Events.Interfaces;
    using DalroVio.Audio.Windows.Speakers;
    using DalroVio.Audio.Common._Amplifier.Interfaces;

    public abstract partial class Flexa : SynchronizableEntity, IAuthenticatedDevice, ISupportLazyPiratePattern, INeedDetachTask,
            IProvideCommandRetries, IProvideName, IProvideVExtPresence, IProvideTemperature, IProvideTemperatureThresholds, IProvideMainsPresence,
            IProvideMacAddress, IProvideDspEnable, IProvideFirmwareVersions, IProvideEventSourceType, IProvideDeviceFamilyID, IHaveAudioProcessing,
            IProvideInputSourceGroups, IProvideMainsLimit, IProvideSystemListChannels, IFirmwareVersionsAwareComponentContainer, IInstSysDevice,
            IInstSysStatusAware<DeviceStatus>, ISupportArmoniaRemoteAPI, IHaveSpeaker, IProvideTrackedData, IProvideGPI, ISupportEventDrivenCondition,
            IZoneableEntity, IGroupableEntity, IPresetManageableEx, IProvidePortConfig, IRequireInternalZoneSceneUpdate,
            IProvideDanteInfo, IRequireInternalSpeakerSceneUpdate, ICheckSupportForSources, IProvideNetworkConfig, IProvideNetworkApplying,
            IProvideDanteOuts, IHaveDynamicWifiSupport, ISupportUnitReplacement, IProvideSilentModeEnable, IProvideUpdatingState,
            INeedCurrentSettingStatusModelId, IProvideEcoMode, IProvidePtpDomain, IProvideDisplayModeEnable, IProvideActiveSourcesStatus,
            IMainAutoTesets, ICanDoAutoTests, INeedRelinkGroup, ISupportPresetManagement, IProvideCurrentPresetInfo, ISupportPresetModified, IMyPresetsAreSnapshots
    {

        /// <summary>
        /// Disposes every wrapper in each collection and then empties it, so that the initialize
        /// methods can fill the collections again from scratch.
        /// </summary>
        protected virtual void DisposeComponentsWrappers()
        {
            m_mainMutes.DisposeAllThenClear();
            m_tuneSystemTestMutes.DisposeAllThenClear();
            m_mainPolarities.DisposeAllThenClear();
            m_mainInputMeters.DisposeAllThenClear();
            m_mainOutputMeters.DisposeAllThenClear();
            m_mainInputEqualizers.DisposeAllThenClear();
            m_mainImpedances.DisposeAllThenClear();
            m_mainDampingControls.DisposeAllThenClear();
            m_mainShadings.DisposeAllThenClear();
            m_mainGains.DisposeAllThenClear();
            m_mainDelays.DisposeAllThenClear();
            SpeakersLineComponents.DisposeAllThenClear();
        }

        /// <summary>
        /// Lazily makes one wrapper per InputProcessingLine. getComponent receives the line, a
        /// display index that skips earlier fully hidden speakers, a visibility flag and the count
        /// of visible channels. Because of yield, nothing runs and the hiddenSpeakers offset does
        /// not build up until the caller enumerates the result.
        /// </summary>
        protected IEnumerable<T> InitFromInputProcessingLine<T>(Func<InputProcessingLine, int, bool, int, T> getComponent)
            where T : BaseComponentWrapper
        {
            var hiddenSpeakers = 0;
            foreach (var inputProcessingLine in this.InputProcessing.ProcessingLines.OfType<InputProcessingLine>())
            {
                var s = inputProcessingLine.Speaker;
                // A line without a speaker counts as having no hidden ways.
                var hiddencount = s?.Ways.Count(x => !x.State.IsVisible) ?? 0;

                // A line is visible only when it lies inside the active input count and at least
                // one of its channels is not hidden.
                var isVisible = inputProcessingLine.GlobalIndex < this.InputProcessing.ActiveInputLines
                    && inputProcessingLine.MutableChannels.Count > hiddencount;

                var size = inputProcessingLine.MutableChannels.Count - hiddencount;

                var lineComponentsWrapper = getComponent(inputProcessingLine, inputProcessingLine.GlobalIndex - hiddenSpeakers, isVisible, size);
                // RealGlobalIndex keeps the unadjusted index. UpdateWrappersDescription matches
                // against this value, not against the display index.
                lineComponentsWrapper.RealGlobalIndex = inputProcessingLine.GlobalIndex;
                yield return lineComponentsWrapper;
                // The offset grows only when a line has channels and every one of them is hidden,
                // so a line with no channels leaves later indexes unchanged.
                if(inputProcessingLine.MutableChannels.Count > 0 && size == 0)
                {
                    hiddenSpeakers += hiddencount;
                }
            }
        }

        /// <summary>
        /// Lazily makes one wrapper per way. The display index grows only after a way whose State
        /// is visible. With ways A (visible), B (hidden) and C (visible), the indexes are 0, 1 and
        /// 1, so a hidden way shares its index with the next way.
        /// </summary>
        protected IEnumerable<T> InitFromWay<T>(Func<Way, int, bool, int, T> getComponent) where T : BaseComponentWrapper
        {
            int index = 0;
            foreach (var way in Ways)
            {
                // A bridge slave is never shown, even when its State is visible. It still advances
                // the index below.
                var isVisible = !way.IsBridgeSlave && way.State.IsVisible;
                // A bridged way covers two channels, and any other way covers one.
                var size = way.IsBridgeEnabled.EditableState ? 2: 1; 

                var lineComponentsWrapper = getComponent(way, index, isVisible, size);
                lineComponentsWrapper.RealGlobalIndex = way.GlobalIndex;

                yield return lineComponentsWrapper;
                if(way.State.IsVisible) index++;
            }
        }

        /// <summary>
        /// Builds every wrapper set, GPI included. OnBridgeChanged and OnSpeakersChanged each
        /// rebuild only part of this set.
        /// </summary>
        protected virtual void InitializeComponentsWrappers()
        {
            initializeInputMetersWrappers();
            initializeOutputMetersWrappers();
            initializeMainMutesWrappers();
            initializeMainPolaritiesWrappers();
            initializeInputEqWrappers();
            initializeTuneSystemTestMutesWrappers();
            initializeMainImpedancesWrappers();
            initializeMainDampingControlsWrappers();
            initializeMainShadingsWrappers();
            initializeMainGainsWrappers();
            initializeMainDelaysWrappers();
            initializeSpeakersLineComponentsWrappers();
            initializeGpiWrappers();           
        }

        /// <summary>
        /// Raises change notifications for the count properties that depend on the number of ways,
        /// so that bound views read them again.
        /// </summary>
        protected virtual void NotifyWayCountChange()
        {
            base.OnPropertyChanged(nameof(WayCount));
            base.OnPropertyChanged(nameof(GroupablesCount));
            base.OnPropertyChanged(nameof(ZoneablesCount));
            base.OnPropertyChanged(nameof(MainOutputMetersCount));
            base.OnPropertyChanged(nameof(MainInputMetersCount));
            base.OnPropertyChanged(nameof(MainPolaritiesCount));
            base.OnPropertyChanged(nameof(MainMutesCount));
            base.OnPropertyChanged(nameof(MainDelaysCount));
            base.OnPropertyChanged(nameof(MainGainsCount));
            base.OnPropertyChanged(nameof(MainInputEqualizersCount));
            base.OnPropertyChanged(nameof(TuneSystemTestMutesCount));
            base.OnPropertyChanged(nameof(MainImpedancesCount));
            base.OnPropertyChanged(nameof(MainDampingControlsCount));
            base.OnPropertyChanged(nameof(MainShadingsCount));
            base.OnPropertyChanged(nameof(MatrixComponentsCount));
            base.OnPropertyChanged(nameof(MatchDetailsWrappersCount));
        }

        /// <summary>
        /// Rebuilds only the wrapper sets that depend on bridging. Test mutes are rebuilt here only
        /// when the model tests per way rather than per speaker, because only then are they built
        /// from ways.
        /// </summary>
        protected virtual void OnBridgeChanged()
        {
            if(!Model.TestSystemBySpeaker) initializeTuneSystemTestMutesWrappers();

            initializeMainMutesWrappers();
            initializeMainDampingControlsWrappers();
            initializeOutputMetersWrappers();
            initializeMainImpedancesWrappers();
        }

        /// <summary>
        /// Rebuilds the wrapper sets that depend on speaker assignment. Test mutes are always
        /// rebuilt here, whatever the value of TestSystemBySpeaker.
        /// </summary>
        protected virtual void OnSpeakersChanged()
        {
            initializeInputEqWrappers();
            initializeMainMutesWrappers();
            initializeMainPolaritiesWrappers();
            initializeMainShadingsWrappers();
            initializeMainGainsWrappers();
            initializeMainDelaysWrappers();
            initializeSpeakersLineComponentsWrappers();
            initializeTuneSystemTestMutesWrappers();
        }

        /// <summary>
        /// Tells bindings to read again the properties that expose speaker line components.
        /// </summary>
        protected virtual void OnSpeakersLineComponentsChanged()
        {
            base.OnPropertyChanged(nameof(MatchDetailsWrappers));
            base.OnPropertyChanged(nameof(MatrixComponents));
        }


        /// <summary>
        /// Relabels the speaker-level wrappers whose RealGlobalIndex equals speakerIndex. A wrapper
        /// that is not found is skipped without any error.
        /// </summary>
        protected virtual void UpdateWrappersDescription(int speakerIndex, string wayNames)
        {
            var mainMuteWrap = m_mainMutes.FirstOrDefault(x => x.RealGlobalIndex == speakerIndex);
            if (mainMuteWrap != null)
                mainMuteWrap.Description = wayNames;

            // Test mutes are keyed by speaker only in this mode. In the other mode they are keyed
            // by way and are relabelled by the overload below.
            if (Model.TestSystemBySpeaker)
            {
                var tuneMuteWrap = m_tuneSystemTestMutes.FirstOrDefault(x => x.RealGlobalIndex == speakerIndex);
                if (tuneMuteWrap != null)
                    tuneMuteWrap.Description = wayNames;
            }

            var polarityWrapper = m_mainPolarities.FirstOrDefault(x => x.RealGlobalIndex == speakerIndex);
            if (polarityWrapper != null)
                polarityWrapper.Description = wayNames;

            var lineWrapper = SpeakersLineComponents.FirstOrDefault(x => x.RealGlobalIndex == speakerIndex);
            if (lineWrapper != null)
                lineWrapper.Description = wayNames;
        }

        /// <summary>
        /// Relabels the way-level wrappers. Test mutes and impedances are matched by wayIndex. An
        /// output mute is looked up by wayIndex only inside the main mute of its speaker.
        /// </summary>
        protected virtual void UpdateWrappersDescription(int speakerIndex, int wayIndex, string wayName)
        {
            if (!Model.TestSystemBySpeaker)
            {
                var tuneMuteWrap = m_tuneSystemTestMutes.FirstOrDefault(x => x.RealGlobalIndex == wayIndex);
                if (tuneMuteWrap != null)
                    tuneMuteWrap.Description = wayName;
            }

            var mainMuteWrap = m_mainMutes.FirstOrDefault(x => x.RealGlobalIndex == speakerIndex);
            if (mainMuteWrap != null)
            {
                // The way's mute sits inside its speaker's main mute wrapper, so when that
                // speaker's main mute is missing, this label is not updated.
                var muteWrap = mainMuteWrap.OutputMutes.FirstOrDefault(x => x.RealGlobalIndex == wayIndex);
                if (muteWrap != null)
                    muteWrap.Description = wayName;
            }

            var impedanceWrapper = m_mainImpedances.FirstOrDefault(x => x.RealGlobalIndex == wayIndex);
            if (impedanceWrapper != null)
                impedanceWrapper.Description = wayName;
        }

        /// <summary>
        /// Gets the input from matrix connected to signal generator.
        /// </summary>
        /// <returns>The matrix input linked to signal generator, null if a signal generator inputsource or matrixline doesn't exist.</returns>
        public IMatrixSignalInput GetSignalGeneratorMatrixSignalInput()
        {
            var signalGeneratorProcessingLine = m_amplifierBlock.InputSource.ProcessingLines.OfType<SignalGeneratorSignalProcessingLine>().FirstOrDefault();
            
            // If there is no signal generator line, the matrix is not searched at all.
            if(signalGeneratorProcessingLine == null) return null;
            
            // The matrix input's ID is compared as a string with the processing line's Id.
            return m_amplifierBlock.InputMatrix.Inputs.OfType<IMatrixSignalInput>().FirstOrDefault(msi => msi.ID.ToString() == signalGeneratorProcessingLine.Id);
        }

        /// <summary>
        /// Checks only the model capability and the index span. Unlike TryBridgeWays, it does not
        /// look at speaker groups.
        /// </summary>
        public bool CanBridgeWays(List<ISpeakerable> ways)
        {
            if (!(Model is ISupportBridge)) return false;

            // Only the lowest and highest GlobalIndex reach the helper, so the order of the list
            // and any gaps inside it make no difference to what is passed.
            var min = ways.Min(x => x.GlobalIndex);
            var max = ways.Max(x => x.GlobalIndex);

            return SpeakersConfigurationHelper.CanBridge(this, min,  max);
        }

        /// <summary>
        /// Mirrors CanBridgeWays for unbridging, also without the group check.
        /// </summary>
        public bool CanUnbridgeWays(List<ISpeakerable> ways)
        {
            if (!(Model is ISupportBridge)) return false;

            var min = ways.Min(x => x.GlobalIndex);
            var max = ways.Max(x => x.GlobalIndex);

            return SpeakersConfigurationHelper.CanUnbridge(this, min,  max);
        }

        public bool TryBridgeWays(List<ISpeakerable> ways)
        {
            if (!(Model is ISupportBridge)) return false;

            var min = ways.Min(x => x.GlobalIndex);
            var max = ways.Max(x => x.GlobalIndex);

            // When the span touches grouped speakers, the change is refused. Listeners are told
            // through the helper's event, and no bridge is attempted.
            if(SpeakersConfigurationHelper.CheckSpeakerGroups(this, min, max))
            {
                SpeakersConfigurationHelper.RiseTriedToChangeConfigWhileGrouped(this, EventArgs.Empty);
                return false;
            }

            return SpeakersConfigurationHelper.Bridge(this, min, max);
        }

        /// <summary>
        /// Applies the same capability check, span reduction and group refusal as TryBridgeWays,
        /// then asks the helper to unbridge.
        /// </summary>
        public bool TryUnbridgeWays(List<ISpeakerable> ways)
        {
            if (!(Model is ISupportBridge)) return false;

            var min = ways.Min(x => x.GlobalIndex);
            var max = ways.Max(x => x.GlobalIndex);

            if(SpeakersConfigurationHelper.CheckSpeakerGroups(this, min, max))
            {
                SpeakersConfigurationHelper.RiseTriedToChangeConfigWhileGrouped(this, EventArgs.Empty);
                return false;
            }

            return SpeakersConfigurationHelper.Unbridge(this, min, max);
        }
    }
}
