/*
 * Answers input-side queries for the amplifier and runs a few helpers for the signal generator,
 * alarms and network settings. Most queries walk InputSource.ProcessingLines and keep only the
 * SourceSelectorSignalProcessingLine entries, so other line kinds such as players or generators
 * drop out. Tests of the form Model is ISupport... choose between code paths. The network helpers
 * build interface settings from a replacement dictionary keyed by component path. The refresh
 * helpers send blocking device commands with a 10000 ms timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Commands;
using DalroVio.Audio.Models.Flexa.Extensions;
using DalroVio.Extensions;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Restrictions;
using DalroVio.Events;
using DalroVio.DataMining;
using DalroVio.Interfaces;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Audio.Common.Enums;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Compressing.SevenZip;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Flexa;
using DalroVio.PrivateSecurity;
using DalroVio.Entities.Components.Base;
using System.Collections.Concurrent;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Entities.InstallSys;

namespace DalroVio.Audio.Models.Flexa
{
    public abstract partial class Flexa
    {
        #region IProvideInputInfo

        /// <summary>
        /// Retrieves the AuxInput info for this amplifier
        /// </summary>
        /// <returns>The filled structure</returns>
        public AuxInputInfos GetAuxInputInfos()
        {
            // ImplementIAuxInput is true only when Model implements ISupportAuxInputs; in every
            // other case AuxInputEnable keeps whatever the constructor gave it.
            AuxInputInfos results = new AuxInputInfos
            {
                ImplementIAuxInput = this.Model is ISupportAuxInputs
            };

            if (results.ImplementIAuxInput == true)
            {
                // Wraps the single AuxInputEnable component in a one-element list.
                results.AuxInputEnable = InputSource.AuxInputEnable.ToEnumerable().ToList();
            }

            return results;
        }

        /// <summary>
        /// Get inputs info for the specified channel
        /// </summary>
        /// <param name="globalIndex">Channel involved</param>
        /// <returns>The filled inputs structure</returns>
        public InputInfos GetInputsInfos(Int32 globalIndex)
        {
            // Single throws when no source selector line, or more than one, has this global index,
            // so the caller must pass an index that matches exactly one selector.
            var processingLine = InputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().Single(w => w.SourceSelector.GlobalIndex == globalIndex);
            // The id is plain string concatenation: for example, Id 12 and globalIndex 3 give
            // "123".
            string sid = this.Id.ToString() + globalIndex.ToString();

            // ToList gives the caller new lists of sources and priorities as they were at this
            // call.
            return new InputInfos(this, sid, globalIndex)
            {
                ActiveSource = processingLine.SourceSelector.ActiveSource,
                Sources = processingLine.SourceSelector.Sources.ToList(),
                Priorities = processingLine.SourceSelector.Priorities.ToList(),
                PilotToneGpoBlock = processingLine.SourceSelector.PilotTone,
                BackupStartegyEnabled = processingLine.SourceSelector.BackupStrategyEnable,
                DefaultPriority = processingLine.SourceSelector.DefaultPriority,
                CustomThresholdSignalDetectEnable = processingLine.SourceSelector.CustomThresholdSignalDetectEnable,
                SupportsGpoTrigger = this.Model is ISupportSourceSelectionGPOTrigger
            };
        }

        /// <summary>
        /// Gets the noise gate for this flexa.
        /// </summary>
        /// <returns>True if the noise is activated; otherwise false.</returns>
        public bool GetNoiseGateEnable() => this.InputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().Select(x => x.SourceSelector.NoiseGateEnable).
                Any(x => x != null && x.EditableState);

        /// <summary>
        /// Gets the signal sources for the input sources of this flexa.
        /// </summary>
        /// <returns>The signal sources of this flexa.</returns>
        public IEnumerable<ISignalSource> GetSignalSources() => this.InputSource.Sources.
            Where(x => x.GetSourceAlarmSeverity() == AlarmSeverity.NotRaised);

        /// <summary>
        /// Gets the source selector of this flexa.
        /// </summary>
        /// <returns>The source selectors of this flexa.</returns>
        public IEnumerable<ISourceSelector> GetSourceSelectors() => this.InputSource.ProcessingLines.
            OfType<SourceSelectorSignalProcessingLine>().Select(x => x.SourceSelector);

        /// <summary>
        /// Sets the noise gate for this flexa.
        /// </summary>
        /// <param name="value">True to enable the noise gate; otherwise false.</param>
        public void SetNoiseGateEnable(bool value)
        {
            // Only source selector lines are visited; other processing lines keep their state.
            foreach (SourceSelectorSignalProcessingLine line in this.InputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>())
            {
                var gate = line.SourceSelector.NoiseGateEnable;
                // Selectors without a noise gate component are skipped rather than failing.
                if (gate != null)
                {
                    // Only lines with GlobalIndex of 1 or less take the requested value; all
                    // others are forced off. For example, value true sets index 0 and 1 on and
                    // index 2 off.
                    gate.EditableState = line.GlobalIndex <= 1 && value;
                }
            }
        }
        public bool SupportsDantePatching() => 
            IsLinked && IsLinkActive;
        
        #endregion

        #region IProvideInputInfo - helper methods

        /// <summary>
        /// Support comes from the restriction table entry "newsourceselection", not from a Model
        /// interface.
        /// </summary>
        public Boolean SupportsNewSourceSelection()
        {
            if (BlockAvailability.TryGetRestrictionInfos("newsourceselection", this, Model, out bool isRestricted, out _, out _))
            {
                return !isRestricted; //Supports new source selection if the restriction exists and is not restricted
            }

            return false; //No restriction = No support
        }

        public Boolean SupportsNoiseGateEnable()
        {
            return this.Model is ISupportNoiseGate;
        }

        /// <summary>
        /// Gets the active source description by the specified input index.
        /// </summary>
        /// <param name="channel">The index of a ProcessingLine inside the InputSource.</param>
        /// <returns>A string representing the size of the sources.</returns>
        public String GetInputName(int channel)
        {
            // A missing InputSource, or a channel at or past the line count, gives "N/D" instead
            // of throwing.
            if (this.InputSource == null || channel >= this.InputSource.ProcessingLines.Count)
            {
                return "N/D";
            }
            else
            {
                // A source selector line is described by its active source; any other line kind is
                // reported as "Player".
                if (this.InputSource.ProcessingLines[channel] is SourceSelectorSignalProcessingLine line)
                {
                    return ConverterHelpers.GetSourceDescription(line.SourceSelector.ActiveSource, line);
                }
                else
                {
                    return "Player";
                }
            }
        }

        public List<SignalLink> GetSpeakerLinks(int speakerIndex)
        {
            // Returns early for a speaker with no ways, so InputMatrix is never asked about it.
            // speakerIndex must be valid for Speakers.
            if (!Speakers[speakerIndex].Ways.Any())
            {
                return new List<SignalLink>(); //No speaker connected to this output. Return no signal
            }

            List<SignalLink> signalLinks = this.InputMatrix.GetSpeakerLinks(speakerIndex);
            // The copy keeps the matrix order while signalLinks shrinks. Later removals look up
            // originalLinks[i] by reference, so earlier removals don't shift which link is paired
            // with processing line i.
            List<SignalLink> originalLinks = new List<SignalLink>(signalLinks);

            //Filter audio players and internal generator as they will be monitored differently
            if (this.Model is ISupportInternalSignalGenerator internalGenerator)
            {
                // When the model names its generator line, that line is filtered out by Input.ID
                // instead of by position.
                signalLinks = signalLinks.Where(l => l.Input.ID != internalGenerator.InternalGeneratorProcessingLineId).ToList();
            }
            else if (this.InputSource != null)
            {
                // Fallback that assumes link i belongs to processing line i. The loop stops at the
                // shorter of the two counts.
                for (int i = 0; i < originalLinks.Count && i < this.InputSource.ProcessingLines.Count; i++)
                {
                    if (this.InputSource.ProcessingLines[i] is SignalGeneratorSignalProcessingLine)
                    {
                        signalLinks.Remove(originalLinks[i]);
                    }
                }
            }

            //Find out Player Lines
            if (this.Model is ISupportAudioPlayer playerData)
            {
                // Player links are dropped only when the advanced mode component exists and is
                // off. If it is null or on, the player stays in the result.
                if (AdvancedModeEnable != null && !AdvancedModeEnable.EditableState)
                {
                    // The player takes two consecutive line IDs, left and right. For example, id 6
                    // removes links from inputs 6 and 7.
                    int leftId = playerData.PlayerProcessingLineId;
                    int rightId = leftId + 1;
                    signalLinks = signalLinks.Where(x =>
                        x.Input.ID != leftId &&
                        x.Input.ID != rightId).ToList();
                }
            }
            else if (this.InputSource != null)
            {
                // Same positional fallback for audio player lines. Unlike the branch above, this
                // one removes them whatever the advanced mode is.
                for (int i = 0; i < originalLinks.Count && i < this.InputSource.ProcessingLines.Count; i++)
                {
                    if (this.InputSource.ProcessingLines[i] is AudioPlayerSignalProcessingLine)
                    {
                        signalLinks.Remove(originalLinks[i]);
                    }
                }
            }

            return signalLinks;
        }
        #endregion

        public void ResetAdvancedMatrixParameters()
        {
            // Does nothing when there is no input matrix.
            InputMatrix?.ResetAdvancedParameters();
        }

        public void DisableSignalGenerator()
        {
            // Disable and Enable differ only in the flag and the second argument they pass to
            // manageSignalGenerator.
            manageSignalGenerator(false, -60);
        }

        public void EnableSignalGenerator()
        {
            manageSignalGenerator(true, 0);
        }

        public void SetSignalGain(double gain)
        {
            // Only SignalGenerator is null-checked; General itself is assumed to be present.
            var signalGenerator = m_amplifierBlock.General.SignalGenerator;

            if (signalGenerator == null)
            {
                return;
            }

            // The gain is written as given, with no range check here.
            signalGenerator.SignalGain.EditableState = gain;
        }

        internal static AlarmSentry CreateAlarmSentry(IReadOnlyCollection<ValueTuple<IRemoteComponent, AlarmSentry.Converter>> components, string description, bool isWarning = false) {
            // With fewer than two components, a single-value evaluator is chosen; otherwise an
            // array evaluator is chosen. isWarning picks the warning variant. For example, one
            // component with isWarning false wraps BoolEvaluator in a new AlarmEvaluator.
            return new AlarmSentry(components, (components.Count < 2) ? (isWarning ? AlarmSentry.BoolEvaluatorWarning : new AlarmEvaluator<object>(AlarmSentry.BoolEvaluator)) : (isWarning ? AlarmSentry.ArrayBoolEvaluatorWarning : AlarmSentry.ArrayBoolEvaluator), description);
        }
        /// <summary>
        /// IsBusy is a plain flag with no nesting count, so a single EndBusy clears it even after
        /// several BeginBusy calls.
        /// </summary>
        private void BeginBusy() {
            this.IsBusy = true;
        }
        private void EndBusy() {
            this.IsBusy = false;
        }
        /// <summary>
        /// A restricted component always fails with a default value, so its setting is never
        /// replaced. Any other component is looked up by its component path.
        /// </summary>
        private static bool TryGetReplacementValue<T>(IComponent<T> component, out T value, ref ReplacementData replacement) {
            if (component is IRestricted) {
                if ((component as IRestricted).Restricted) {
                    value = default(T);
                    return false;
                }
            }
            return replacement.replacementData.TryGetValue<string, object, T>(component.GetComponentPath(), out value);
        }

        /// <summary>
        /// Gateway and DNS are read only when the interface type supports them; otherwise they stay
        /// null. Addressing mode, IP and netmask are always required. If any required lookup fails,
        /// settings is null and the method returns false.
        /// </summary>
        private static bool TryGetNetInterfaceSettings(DalroVio.Audio.Models.Flexa.Interfaces.Network.INetworkInterface netInterface, out NetInterfaceSettings settings, ref ReplacementData replacement) {
            IPAddress staticGateway;
            if (netInterface is DalroVio.Audio.Models.Flexa.Interfaces.Network.INetworkInterfaceWithGateway) {
                IComponent<IPAddress> gatewayComponent = (netInterface as DalroVio.Audio.Models.Flexa.Interfaces.Network.INetworkInterfaceWithGateway).StaticGateway;
                if (!TryGetReplacementValue<IPAddress>(gatewayComponent, out staticGateway, ref replacement)) {
                    settings = null;
                    return false;
                }
            } else {
                staticGateway = null;
            }
            IPAddress staticDNS;
            if (netInterface is DalroVio.Audio.Models.Flexa.Interfaces.Network.INetworkInterfaceWithDNS) {
                IComponent<IPAddress> dnsComponent = (netInterface as DalroVio.Audio.Models.Flexa.Interfaces.Network.INetworkInterfaceWithDNS).StaticDNS;
                if (!TryGetReplacementValue<IPAddress>(dnsComponent, out staticDNS, ref replacement)) {
                    settings = null;
                    return false;
                }
            } else {
                staticDNS = null;
            }
            NetworkRouting staticRouting;
            IPAddress staticIp;
            IPAddress staticNetMask;
            // Short-circuit evaluation stops at the first value that has no replacement.
            if (!TryGetReplacementValue<NetworkRouting>(netInterface.AddressingMode, out staticRouting, ref replacement) || !TryGetReplacementValue<IPAddress>(netInterface.StaticIp, out staticIp, ref replacement) || !TryGetReplacementValue<IPAddress>(netInterface.StaticNetMask, out staticNetMask, ref replacement)) {
                settings = null;
                return false;
            }
            List<IPAddress> dnsServers;
            // The one-element list reduces to staticDNS itself through FirstOrDefault, or to null
            // when there is no DNS.
            if (staticDNS == null) {
                dnsServers = null;
            } else {
                List<IPAddress> dnsList = new List<IPAddress>();
                dnsList.Add(staticDNS);
                dnsServers = dnsList;
            }
            settings = new NetInterfaceSettings(staticRouting, staticIp, staticNetMask, staticGateway, dnsServers?.FirstOrDefault());
            return true;
        }

        private void RefreshNetworkStatus() {
            Operation operation;
            // Blocks for up to 10000 ms with no cancellation; the returned operation is ignored.
            base.InvokeCommandSynchronous(new GetNetworkStatusCommand(), out operation, 10000, default(System.Threading.CancellationToken));
        }

        private void RefreshNetworkAndDanteStatus() {
            Operation operation;
            base.InvokeCommandSynchronous(new GetNetworkStatusCommand(), out operation, 10000, default(System.Threading.CancellationToken));
            // Dante network and status info is requested only after the network status call has
            // returned.
            base.InvokeCommandSynchronous(new GetDanteInfoCommand(DanteParams.Network | DanteParams.Status), out operation, 10000, default(System.Threading.CancellationToken));
        }
    }
}
