/*
 * Exposes the per-way signal-chain components of a Flexa device (delays, gains, impedances,
 * equalizers, meters, mutes, polarities, shadings, test mutes) as read-only views over private
 * wrapper lists, with counts taken from the number of visible ways. Several members return zero or
 * null unless the Model implements a matching capability interface, so callers must handle absent
 * features. Private initialize methods build wrapper lists from ways or input processing lines,
 * load them into the backing collections, then raise PropertyChanged for the public property.
 * Property-changed handlers keep wrapper descriptions and availability flags in step with later
 * edits to speakers and ways.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Wrappers;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using ISupportDampingControl = DalroVio.Audio.Models.Flexa.Interfaces.ISupportDampingControl;

namespace DalroVio.Audio.Models.Flexa
{
    public abstract partial class Flexa
    {
        #region IProvideMainDelay Members

        public IReadOnlyList<DelayComponentWrapper> MainDelays
        {
            // ReadOnlyCollection wraps the list rather than copying it, so the returned view
            // reflects later changes to the backing field; each call allocates a new wrapper.
            get { return new ReadOnlyCollection<DelayComponentWrapper>(m_mainDelays); }
        }

        public int MainDelaysCount
        {
            // The count comes from visible ways, not from the length of the list itself.
            get { return WayCount; }
        }

        #endregion

        #region IProvideMainGain Members

        public IReadOnlyList<GainComponentWrapper> MainGains
        {
            get { return new ReadOnlyCollection<GainComponentWrapper>(m_mainGains); }
        }

        public int MainGainsCount
        {
            get { return WayCount; }
        }

        #endregion

        #region IProvideMainImpedances Members

        public IReadOnlyList<ImpedanceComponentWrapper> MainImpedances
        {
            get { return new ReadOnlyCollection<ImpedanceComponentWrapper>(m_mainImpedances); }
        }

        /// <summary>
        /// Unlike the other counts, this one needs the model to support both live impedance and
        /// diagnostic nominal impedance; if either is missing it is 0.
        /// </summary>
        public int MainImpedancesCount
        {
            get
            {
                var supportsLiveImpedance = Model as ISupportLiveImpedance;
                if (supportsLiveImpedance == null ||
                    !(Model is ISupportDiagnosticNominalImpedance))
                    return 0;

                return WayCount;
            }
        }

        #endregion

        #region IProvideMainInputEqualizer Members

        public IReadOnlyList<EqualizerComponentWrapper> MainInputEqualizers
        {
            get { return new ReadOnlyCollection<EqualizerComponentWrapper>(m_mainInputEqualizers); }
        }

        public int MainInputEqualizersCount
        {
            get
            {
                // Either equalizer capability is enough here, which matches
                // initializeInputEqWrappers building wrappers for either interface.
                if (!(Model is ISupportAdvancedEq) && !(Model is ISupportUserEQ))
                    return 0;

                return WayCount;
            }
        }

        #endregion

        #region IProvideMainInputMeters Members

        public IReadOnlyList<MeterComponentWrapper> MainInputMeters
        {
            get { return new ReadOnlyCollection<MeterComponentWrapper>(m_mainInputMeters); }
        }

        public int MainInputMetersCount
        {
            get { return WayCount; }
        }

        #endregion

        #region IProvideMainMuteEnable Members

        public IReadOnlyList<LineMutesComponentsWrapper> MainMutes
        {
            get { return new ReadOnlyCollection<LineMutesComponentsWrapper>(m_mainMutes); }
        }

        public int MainMutesCount
        {
            get { return WayCount; }
        }

        #endregion

        #region IProvideMainOutputMeters Members

        public IReadOnlyList<MeterComponentWrapper> MainOutputMeters
        {
            get { return new ReadOnlyCollection<MeterComponentWrapper>(m_mainOutputMeters); }
        }

        public int MainOutputMetersCount
        {
            get { return WayCount; }
        }

        #endregion

        #region IProvideMainPolarity Members

        public IReadOnlyList<PolarityComponentWrapper> MainPolarities
        {
            get { return new ReadOnlyCollection<PolarityComponentWrapper>(m_mainPolarities); }
        }

        public int MainPolaritiesCount
        {
            get { return WayCount; }
        }

        #endregion

        #region IProvideMainShading Members

        public IReadOnlyList<ShadingComponentWrapper> MainShadings
        {
            get { return new ReadOnlyCollection<ShadingComponentWrapper>(m_mainShadings); }
        }

        public int MainShadingsCount
        {
            get { return WayCount; }
        }

        #endregion

        #region IProvideWaysCount Members

        public int WayCount
        {
            // Re-enumerates Ways on every call and counts only visible ones; for example, four
            // ways with one hidden gives 3.
            get { return Ways.Count(x => x.State.IsVisible); }
        }

        #endregion

        #region IProvideMains Members

        public IRemoteableComponent<double> MainsCurrentLimit
        {
            get
            {
                var SupsportMaxCurrentDraw = Model as ISupportMaxCurrentDraw;
                // Null means the model has no max-current-draw capability, as opposed to a
                // component whose value is unset.
                return SupsportMaxCurrentDraw == null ? null : MaxCurrentDraw;
            }
        }

        public IRemoteComponent<int> MainsPhases
        {
            get
            {
                var SupsportBasePowerConfig = Model as ISupportBasePowerConfig;
                return SupsportBasePowerConfig == null ? null : PowerSupply.MainsPhases;
            }
        }

        #endregion

        #region IProvideWsMutes

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an IProvideWsMutes
        /// reference; it returns child containers that implement ISupportWsMute.
        /// </summary>
        IEnumerable<ISupportWsMute> IProvideWsMutes.SupportedMutes
        {
            get
            {
                return
                    this.FindChildren<IComponentContainer>(x => x is ISupportWsMute)
                        .OfType<ISupportWsMute>();
            }
        }

        #endregion

        #region IProvideAdvancedModeEnable Members

        public IEditableComponent<bool> AdvancedModeEnable
        {
            get { return InputMatrix.AdvancedModeEnable; }
        }

        #endregion

        #region IProvideMatrix Members

        public IReadOnlyList<BaseSelectableComponentWrapper> MatrixComponents
        {
            // Returned as a list of the base wrapper type through IReadOnlyList covariance, so
            // this compiles only because SpeakerComponentWrapper derives from
            // BaseSelectableComponentWrapper.
            get { return new ReadOnlyCollection<SpeakerComponentWrapper>(SpeakersLineComponents); }
        }

        public int MatrixComponentsCount
        {
            get { return WayCount; }
        }

        #endregion

        #region IProvideSignalGenerator

        public bool SupportSignalGenerator
        {
            get { return Model is ISupportInternalSignalGenerator; }
        }

        #endregion

        #region IProvideTuneSystemTestMutes Members

        public IReadOnlyList<MuteComponentWrapper> TuneSystemTestMutes
        {
            get { return new ReadOnlyCollection<MuteComponentWrapper>(m_tuneSystemTestMutes); }
        }

        public int TuneSystemTestMutesCount
        {
            get { return WayCount; }
        }

        #endregion

        #region Local (mains related)

#nullable enable


        public IRemoteComponent<double>? MainsCurrent
        {
            get
            {
                // Current, gain reduction and power need the full ISupportPowerConfig, whereas
                // MainsVoltage below needs only ISupportBasePowerConfig; the null-conditional
                // still yields null if PowerSupply is absent.
                if (Model is ISupportPowerConfig)
                    return PowerSupply?.IMainsRms;
                else
                    return null;
            }
        }

        public IRemoteComponent<double>? MainsCurrentGainReduction
        {
            get
            {
                if (Model is ISupportPowerConfig)
                    return PowerSupply?.SoaGainReductionCurrentMainsLimiter;
                else
                    return null;
            }
        }

        public IRemoteComponent<double>? MainsVoltage
        {
            get
            {
                if (Model is ISupportBasePowerConfig)
                    return PowerSupply?.VMainsRms;
                else
                    return null;
            }
        }

        public IRemoteComponent<double>? Power
        {
            get
            {
                if (Model is ISupportPowerConfig)
                    return
                        PowerSupply?.ActivePowerPeak;
                else
                    return null;
            }
        }

#nullable disable

        #endregion

        #region Matching Members

        public IReadOnlyList<BaseSelectableComponentWrapper> MatchDetailsWrappers
        {
            // Same source as MatrixComponents, so matching and matrix views share one set of
            // speaker wrappers.
            get { return new ReadOnlyCollection<SpeakerComponentWrapper>(SpeakersLineComponents); }
        }

        public int MatchDetailsWrappersCount
        {
            get { return WayCount; }
        }
        #endregion

        #region Private Methods

        private void Speaker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the combined way names matter here; a sender that is not a Speaker
            // is ignored.
            if (e.PropertyName == nameof(Speaker.WaysNames))
            {
                var speaker = sender as Speaker;

                if (!ReferenceEquals(speaker, null))
                    UpdateWrappersDescription(speaker.GlobalIndex, speaker.WaysNames);
            }
        }

        private void SupportsDamping_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof on the generic member yields "EditableState" whatever the type argument, so
            // this matches editable components of any value type.
            if (e.PropertyName == nameof(IEditableComponent<int>.EditableState))
                updateDampingSupportedOnWrappers();
        }

        private void SupportsNominalImpedanceDetection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IEditableComponent<int>.EditableState))
            {
                // Refreshes every way, not only the sender; ToList takes a snapshot so the loop
                // does not enumerate Ways directly while wrappers are updated. Ways with no
                // wrapper of matching RealGlobalIndex are skipped.
                foreach (var way in Ways.ToList())
                {
                    var wrapper = m_mainImpedances.FirstOrDefault(x => x.RealGlobalIndex == way.GlobalIndex);

                    if (wrapper != null)
                        wrapper.IsImpedanceAvailable = way.SupportsNominalImpedanceDetection.EditableState;
                }
            }
        }

        private void WayName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IEditableComponent<int>.EditableState))
            {
                // A single way-name edit refreshes all speakers: first the speaker-level
                // description built from its combined way names, then each way's own description
                // keyed by speaker and way index.
                foreach (var speaker in Speakers.ToList())
                {
                    UpdateWrappersDescription(speaker.GlobalIndex, speaker.WaysNames);

                    foreach (var way in speaker.Ways.ToList())
                        UpdateWrappersDescription(speaker.GlobalIndex, way.GlobalIndex, way.Name.EditableState);
                }
            }
        }

        private void initializeGpiWrappers()
        {
            var gpiWrappers = new List<GpiComponentWrapper>();

            FlexaWrapper amplifier = m_amplifierBlock;

            // Without an amplifier block or GPI configuration the list stays empty, and the empty
            // list is still passed to Initialize.
            if (!ReferenceEquals(amplifier, null) && !ReferenceEquals(amplifier.GpisConfig, null))
            {
                foreach (var gpi in amplifier.GpisConfig.Gpis)
                {
                    // Only assignable GPIs get wrappers; the rest are left out of GpiWrappers
                    // entirely.
                    if (gpi.IsAssignable)
                        gpiWrappers.Add(new GpiComponentWrapper(gpi));
                }
            }

            m_gpis.Initialize(gpiWrappers);
            OnPropertyChanged(nameof(GpiWrappers));
        }

        private void initializeInputEqWrappers()
        {
            // Advanced EQ takes precedence: a model implementing both interfaces gets wrappers
            // over the line's Equalizer, not its UserEQ. ItemsToSelect merges the speaker's ways
            // with the processing line itself, so selection covers both. A model with neither
            // interface gets an empty list, consistent with MainInputEqualizersCount returning 0.
            var inpEQWrappers =
                    Model is ISupportAdvancedEq ? this.InitFromInputProcessingLine((signalProcessingLine, globalIndex, isVisible, size) =>
                    new EqualizerComponentWrapper(signalProcessingLine.Equalizer, globalIndex, isVisible, size)
                    {
                        ItemsToSelect = signalProcessingLine.Speaker.Ways.Merge<object>(signalProcessingLine),
                        Groupables = signalProcessingLine.Speaker.Groupables
                    }) :
                Model is ISupportUserEQ ? this.InitFromInputProcessingLine(
                            (signalProcessingLine, globalIndex, isVisible, size) =>
                                new EqualizerComponentWrapper(signalProcessingLine.UserEQ, globalIndex, isVisible, size)
                                {
                                    ItemsToSelect = signalProcessingLine.Speaker.Ways.Merge<object>(signalProcessingLine),
                                    Groupables = signalProcessingLine.Speaker.Groupables
                                })
                            : new List<EqualizerComponentWrapper>();



            m_mainInputEqualizers.Initialize(inpEQWrappers);
            OnPropertyChanged(nameof(MainInputEqualizers));
        }

        private void initializeInputMetersWrappers()
        {
            // Both early returns leave m_mainInputMeters as it was and raise no PropertyChanged.
            if (Disposed)
                return;
            InputSource inputSource = InputSource;

            if (ReferenceEquals(inputSource, null))
                return;

            // Only source-selector processing lines produce meters, each with size 1 and
            // visibility taken from the meter. Select is lazy, so the wrappers are created only
            // when Initialize enumerates the sequence.
            var inpMeterWrappers = inputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().Select(item => new MeterComponentWrapper(item.Meter, item.GlobalIndex,
                item.Meter.IsVisible,
                1));

            m_mainInputMeters.Initialize(inpMeterWrappers);
            OnPropertyChanged(nameof(MainInputMeters));
        }

        private void initializeMainDampingControlsWrappers()
        {
            // ISupportDampingControl here is the Flexa interface named by the alias in the using
            // directives. Damping support is copied from each way's state at build time; later
            // changes reach the wrappers only through SupportsDamping_PropertyChanged.
            var mainDamping =
                !(Model is ISupportDampingControl) ?
                    new List<DampingControlComponentWrapper>() : this.InitFromWay(
                    (way, globalIndex, isVisible, size) =>
                    new DampingControlComponentWrapper(way.DampingControl, globalIndex, isVisible, size)
                    {
                        Description = way.Name.EditableState,
                        ItemToSelect = way,
                        Groupable = way.Groupable,
                        IsDampingControlSupported = way.SupportsDamping.EditableState
                    });

            m_mainDampingControls.Initialize(mainDamping);
            OnPropertyChanged(nameof(MainDampingControls));
        }

        private void initializeMainDelaysWrappers()
        {
            // One wrapper per input processing line over its inner Delay component. The
            // description is the speaker's combined way names, the line itself is the single
            // selection target, and the speaker's ways are the multi-selection targets.
            var inpDelayWrappers = this.InitFromInputProcessingLine(
                (signalProcessingLine, globalIndex, isVisible, size) =>
                new DelayComponentWrapper(signalProcessingLine.Delay.Delay, signalProcessingLine, globalIndex, isVisible, size)
                {
                    Description = signalProcessingLine.Speaker.WaysNames,
                    ItemToSelect = signalProcessingLine,
                    ItemsToSelect = signalProcessingLine.Speaker.Ways,
                    Groupables = signalProcessingLine.Speaker.Groupables
                });



            // Initialize runs before the notification so that listeners reading MainDelays see the
            // new wrappers.
            m_mainDelays.Initialize(inpDelayWrappers);
            OnPropertyChanged(nameof(MainDelays));
        }

        #endregion
    }
}
