/*
 * Builds the wrapper collections that expose a Flexa model's per-line and per-way controls (gains,
 * impedances, mutes, polarities, shadings, output meters, speakers and test mutes), and drives the
 * signal generator and the damping-support flags. Each initializer passes a factory lambda to
 * InitFromInputProcessingLine or InitFromWay, which call it with the source item, its global
 * index, its visibility and its size. The resulting sequence goes to the matching collection's
 * Initialize, and then a change notification is raised. The notification name must match the bound
 * property, or listeners will not refresh.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Wrappers;

namespace DalroVio.Audio.Models.Flexa
{
    public abstract partial class Flexa
    {
        /// <summary>
        /// Maintains wrappers list in sync with source list.
        /// </summary>
        private void initializeMainGainsWrappers()
        {
            // One gain wrapper per processing line: selecting it targets the line itself, while
            // ItemsToSelect and Groupables come from the line's speaker, so grouping works at
            // speaker level.
            var l_WrappersMainGains = InitFromInputProcessingLine
            <GainComponentWrapper>
            ((signalProcessingLine, globalIndex, isVisible, size)
                     =>
                         {
                             var l_ItemComponentWrapper = new GainComponentWrapper(signalProcessingLine.Gain.Gain, signalProcessingLine, globalIndex, isVisible, size) { Description = signalProcessingLine.Speaker.WaysNames };
                             l_ItemComponentWrapper.ItemToSelect = signalProcessingLine;
                             l_ItemComponentWrapper.ItemsToSelect = signalProcessingLine.Speaker.Ways;
                             l_ItemComponentWrapper.Groupables = signalProcessingLine.Speaker.Groupables;
                             return l_ItemComponentWrapper;
                         });
            
            // The collection is filled before the notification so that listeners reading MainGains
            // see the new wrappers.
            m_mainGains.Initialize(l_WrappersMainGains);
            OnPropertyChanged("MainGains");
        }

        /// <summary>
        /// Maintains wrappers list in sync with source list.
        /// </summary>
        private void initializeMainImpedancesWrappers()
        {
            IEnumerable<ImpedanceComponentWrapper> l_WrappersMainImpedances;
            var deviceImpedanceSupport = Model as Interfaces.ISupportLiveImpedance;
            // Impedance wrappers exist only when the model implements both ISupportLiveImpedance
            // and ISupportDiagnosticNominalImpedance; if either is missing, an empty list still
            // goes through Initialize and the notification.
            if(deviceImpedanceSupport == null || !(deviceImpedanceSupport is DalroVio.Entities.Interfaces.ISupportDiagnosticNominalImpedance))
            {
                l_WrappersMainImpedances = new List<ImpedanceComponentWrapper>();
            }
            else
            {
                l_WrappersMainImpedances = InitFromWay<ImpedanceComponentWrapper>
                ((way, globalIndex, isVisible, size)
                    =>
                        {
                            // The way is viewed through IProvideImpedence to read ProvideImpedence
                            // and IsImpedanceNotValid from it.
                            Common.Interfaces.IProvideImpedence l_WayAsIProvideImpedence = way;
                            var l_ImpedenceWrapper = new ImpedanceComponentWrapper(l_WayAsIProvideImpedence.ProvideImpedence, l_WayAsIProvideImpedence.IsImpedanceNotValid, globalIndex, isVisible, size) { IsImpedanceAvailable = way.SupportsNominalImpedanceDetection.EditableState };
                            l_ImpedenceWrapper.Description = way.Name.EditableState;
                            // The threshold cast is repeated for each way; when the model lacks
                            // IProvideImpedenceHizThreshold, HizThreshold keeps the wrapper's
                            // default.
                            var l_AsIProvideImpedanceHizThreshold = Model as Common.Interfaces.IProvideImpedenceHizThreshold;
                            if (l_AsIProvideImpedanceHizThreshold != null)
                            {
                                l_ImpedenceWrapper.HizThreshold = l_AsIProvideImpedanceHizThreshold.ImpedanceHizThreshold;
                            }
                            return l_ImpedenceWrapper;
                        });
            }

            m_mainImpedances.Initialize(l_WrappersMainImpedances);
            OnPropertyChanged("MainImpedances");
        }

        /// <summary>
        /// Maintains wrappers list in sync with source list.
        /// </summary>
        private void initializeMainMutesWrappers()
        {
            // Each processing line yields one parent wrapper for the line mute, holding one child
            // wrapper per way of its speaker.
            var l_WrappersMainMutes = InitFromInputProcessingLine<LineMutesComponentsWrapper>((signalProcessingLine, globalIndex, isVisible, size) =>
            {
                var l_LineMuteWrappers = new List<LineMutesComponentsWrapper.LineMuteWrapper>();

                // The counter advances only on visible ways, so a hidden way takes the index of
                // the next visible one: for ways visible A, hidden B, visible C, the indices are
                // 0, 1, 1.
                int visibleWayIndex = 0;
                foreach (var way in signalProcessingLine.Speaker.Ways)
                {
                    // A child is shown only if the way is visible and not a bridge slave, yet the
                    // counter below tests visibility alone, so a visible bridge slave still
                    // advances it.
                    bool isVisible_ = !way.IsBridgeSlave && way.State.IsVisible;
					// A bridge-enabled way gets size 2, any other way gets 1.
					int size_ = way.IsBridgeEnabled.EditableState ? 2 : 1;
                    // The wrapper's index argument is the visible-way index, so RealGlobalIndex
                    // keeps the way's own global index for lookups.
                    l_LineMuteWrappers.Add(new LineMutesComponentsWrapper.LineMuteWrapper(way.Mute.Mute, visibleWayIndex, isVisible_, size_)
                    {
                        RealGlobalIndex = way.GlobalIndex,
                        Description = way.Name.EditableState,
                        ComponentParent = way,
                    });

                    if (way.State.IsVisible)
                        visibleWayIndex++;
                }

                // Unlike gains and polarities, the parent's Groupable is the line itself rather
                // than the speaker's Groupables.
                var item = new LineMutesComponentsWrapper(signalProcessingLine.Mute.Mute, signalProcessingLine, l_LineMuteWrappers, globalIndex, isVisible, size);
                item.Description = signalProcessingLine.Speaker.WaysNames;
                item.ItemToSelect = signalProcessingLine;
                item.Groupable = signalProcessingLine;

                return item;
            });
            m_mainMutes.Initialize(l_WrappersMainMutes);
            OnPropertyChanged("MainMutes");
        }

        /// <summary>
        /// Maintains wrappers list in sync with source list.
        /// </summary>
        private void initializeMainPolaritiesWrappers()
        {
            // Built the same way as the gain wrappers: the line is selected, and the speaker's
            // ways and groupables are exposed.
            var l_WrappersMainPolarities = InitFromInputProcessingLine<PolarityComponentWrapper>((signalProcessingLine, globalIndex, isVisible, size) => 
                {
                    var item = new PolarityComponentWrapper(signalProcessingLine.Polarity.Polarity, signalProcessingLine, globalIndex, isVisible, size);
                    item.Description = signalProcessingLine.Speaker.WaysNames;
                    item.ItemToSelect = signalProcessingLine;
                    item.ItemsToSelect = signalProcessingLine.Speaker.Ways;
                    item.Groupables = signalProcessingLine.Speaker.Groupables;
                    return item;
                });

            m_mainPolarities.Initialize(l_WrappersMainPolarities);
            OnPropertyChanged("MainPolarities");
        }

        /// <summary>
        /// Maintains wrappers list in sync with source list.
        /// </summary>
        private void initializeMainShadingsWrappers()
        {
            // Follows the same pattern as the polarity wrappers, using the line's shading
            // component.
            var l_WrappersMainShadings = InitFromInputProcessingLine<ShadingComponentWrapper>((signalProcessingLine, globalIndex, isVisible, size) => 
                {
                    var item = new ShadingComponentWrapper(signalProcessingLine.Shading.Shading, signalProcessingLine, globalIndex, isVisible, size);
                    item.Description = signalProcessingLine.Speaker.WaysNames;
                    item.ItemToSelect = signalProcessingLine;
                    item.ItemsToSelect = signalProcessingLine.Speaker.Ways;
                    item.Groupables = signalProcessingLine.Speaker.Groupables;
                    return item;
                });

            m_mainShadings.Initialize(l_WrappersMainShadings);
            OnPropertyChanged("MainShadings");
        }

        private void initializeOutputMetersWrappers()
        {
            // One meter per way, fed by way.Headroom. A reading of 12 or more counts as clipping,
            // and a signal is present only strictly above the range minimum, so a reading equal to
            // the minimum shows no signal. The cast to IRangedStateDetails<double> throws if the
            // state details are not ranged.
            var l_WrappersOutputMeters = InitFromWay<MeterComponentWrapper>(
                                                    (way, globalIndex, isVisible, size) =>
                                                        {
                                                            var item = new MeterComponentWrapper(way.Headroom, globalIndex, isVisible, size)
                                                                           {
                                                                               EvaluateIsClipping = x => (double)x.RemoteState >= 12,
                                                                               EvaluateIsSignalPresent = x => (double)x.RemoteState > ((IRangedStateDetails<double>)x.StateDetails).Minimum,
                                                                               WarningThreshold = 0
                                                                           };
                                                            // The maximum is overridden to 12, the same value as
                                                            // the clipping threshold above.
                                                            item.OverrideMaximum(12);
                                                            return item;
                                                        });

            m_mainOutputMeters.Initialize(l_WrappersOutputMeters);
            OnPropertyChanged("MainOutputMeters");
        }

        /// <summary>
        /// Maintains wrappers list in sync with source list.
        /// </summary>
        private void initializeSpeakersLineComponentsWrappers()
        {
            // Speaker wrappers carry no control value, only index, visibility and size; selecting
            // one targets the Speaker rather than the processing line.
            var l_WrappersSpeakersLineComponents = InitFromInputProcessingLine<SpeakerComponentWrapper>(
                                                    (signalProcessingLine, globalIndex, isVisible, size) =>
                                                    {
                                                        var item = new SpeakerComponentWrapper(globalIndex, isVisible, size);
                                                        item.Description = signalProcessingLine.Speaker.WaysNames;
                                                        item.ItemToSelect = signalProcessingLine.Speaker;
                                                        item.ItemsToSelect = signalProcessingLine.Speaker.Ways;
                                                        item.Groupables = signalProcessingLine.Speaker.Groupables;
                                                        return item;
                                                    });

            SpeakersLineComponents.Initialize(l_WrappersSpeakersLineComponents);
            // SpeakersLineComponents is notified through its own method rather than a named
            // OnPropertyChanged call.
            OnSpeakersLineComponentsChanged();
        }

        private void initializeTuneSystemTestMutesWrappers()
        {
            IEnumerable<MuteComponentWrapper> l_TuneSystemMutesWrappers;
            // TestSystemBySpeaker picks the granularity: one mute per processing line, or
            // otherwise one per way, with selection and grouping bound to that way.
            if (Model.TestSystemBySpeaker)
            {
                l_TuneSystemMutesWrappers = InitFromInputProcessingLine<MuteComponentWrapper>((signalProcessingLine, globalIndex, isVisible, size) =>
                {
                    var item = new MuteComponentWrapper(signalProcessingLine.Mute.Mute, signalProcessingLine, globalIndex, isVisible, size);
                    item.Description = signalProcessingLine.Speaker.WaysNames;
                    return item;
                });
            }
            else
            {
                l_TuneSystemMutesWrappers = InitFromWay<MuteComponentWrapper>((way, globalIndex, isVisible, size) =>
                {
                    var item = new MuteComponentWrapper(way.Mute.Mute, way, globalIndex, isVisible, size);
                    item.Description = way.Name.EditableState;
                    item.ItemToSelect = way;
                    item.Groupable = way.Groupable;
                    return item;
                });
            }

            m_tuneSystemTestMutes.Initialize(l_TuneSystemMutesWrappers);
            OnPropertyChanged("TuneSystemTestMutes");
        }

        /// <summary>
        /// Does nothing without a signal generator. If no matrix input for the generator is found,
        /// the generator is switched off and no gains are touched. Otherwise SignalEnable follows
        /// active; the input gain and every matching input-matrix link weight are set to gainValue
        /// when active, or reset when not. For example, active with gainValue -20 sets SignalEnable
        /// true, the input gain to -20 and each matching weight to -20.
        /// </summary>
        private void manageSignalGenerator(bool active, double gainValue)
        {
            if (AmplifierBlock.General.SignalGenerator == null)
            {
                return;
            }
            var signalGeneratorMatrixSignalInput = GetSignalGeneratorMatrixSignalInput();
            if (signalGeneratorMatrixSignalInput == null)
            {
                AmplifierBlock.General.SignalGenerator.SignalEnable.EditableState = false;
                return;
            }
            AmplifierBlock.General.SignalGenerator.SignalEnable.EditableState = active;
            if (active)
            {
                signalGeneratorMatrixSignalInput.Gain.EditableState = gainValue;
            }
            else
            {
                signalGeneratorMatrixSignalInput.Gain.ResetEditableState();
            }
            // Links are matched by GlobalIndex, not by reference, so any SignalLink whose input
            // shares the generator input's index is changed.
            foreach (var signalLink in AmplifierBlock.InputMatrix.Blocks.OfType<SignalLink>().
                Where(x => x.InputSginal.GlobalIndex == signalGeneratorMatrixSignalInput.GlobalIndex))
            {
                if (active)
                {
                    signalLink.Weight.EditableState = gainValue;
                }
                else
                {
                    signalLink.Weight.ResetEditableState();
                }
            }
        }

        /// <summary>
        /// update the IsDampingControlSupported flag of the damping control wrappers, based on the Harmonica status
        /// </summary>
        private void updateDampingSupportedOnWrappers()
        {
            // Harmonica is read once into a local, so the null check and the later reads use the
            // same instance.
            var harmonica = Harmonica;
            // The flag is true when Harmonica is null, restricted, has no IsEnabled, or its remote
            // state is false. An unrestricted Harmonica whose IsEnabled remote state is true gives
            // false, which turns damping off on every matched wrapper.
            bool isHarmonicaDisabled = !(harmonica != null && !harmonica.Restricted && (harmonica.IsEnabled?.RemoteState ?? false));
            // ToList takes a copy of Ways before the loop runs.
            foreach (var way in Ways.ToList())
            {
                // Wrappers are matched by RealGlobalIndex; a way with no damping wrapper is
                // skipped.
                var dampingControl = m_mainDampingControls.FirstOrDefault(x => x.RealGlobalIndex == way.GlobalIndex);
                if (dampingControl != null)
                {
                    // Damping is shown as supported only while Harmonica counts as disabled and
                    // the way itself supports damping.
                    dampingControl.IsDampingControlSupported = isHarmonicaDisabled && way.SupportsDamping.EditableState;
                }
            }
        }
    }
}
