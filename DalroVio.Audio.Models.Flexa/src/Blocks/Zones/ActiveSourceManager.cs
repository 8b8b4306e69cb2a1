/*
 * Routes a zone's chosen audio source onto its speaker on a Flexa amplifier. PlaySource first
 * clears the previous routing through StopSource and picks one or two source channels from the
 * source's channel type and the linked speaker's settings. It then claims zone-reserved source
 * selector slots on the input source, points them at local or Dante/AES67 signal sources, and
 * opens the matching input matrix nodes toward the speaker. StopSource closes this line's matrix
 * nodes, frees selector slots whose inputs no longer reach any output, and unpatches digital
 * sources no other reserved slot uses. All three public methods serialize on one lock and share
 * the InputLink array that mirrors the source's gain and mute onto the matrix inputs.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Wrapper.Audinate.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Speaker = DalroVio.Audio.Models.Flexa.Speaker;
using ISourceChannel = DalroVio.Audio.Entities.SourceEntities.ISourceChannel;

namespace DalroVio.Audio.Models.Flexa.Blocks.Zones
{
    /// <summary>
    /// Owned by a ZoneDetails parent; routing state lives on the Flexa device blocks, except for
    /// the gain and mute links kept here.
    /// </summary>
    public class ActiveSourceManager : ChildBase<ZoneDetails>
    {
        public ActiveSourceManager(ZoneDetails parent)
        {
            Parent = parent;
            // Two links at most, because PlaySource never selects more than two channels: it takes
            // either a single channel or Take(2).
            m_inputLinks = new InputLink[2];
            // Checked once. When the model supports source mono mix, a two-channel source uses a
            // single selector slot with ManualSourceToMonoMix instead of two slots.
            m_supportsSourceMonoMix = parent.RootEntity.Model is Common.Interfaces.ISupportSourceMonoMix;
        }

        /// <summary>
        /// Returns false when routing could not be done (missing line, root, speaker, device block,
        /// slot or source). Returns true when routing finished or there is deliberately nothing to
        /// play. In both cases the previous routing has already been stopped.
        /// </summary>
        public bool PlaySource(Audio.Entities.SourceEntities.ISourceEntity source)
        {
            // The monitor is re-entrant, so the StopSource call below, which takes the same lock
            // on the same thread, does not block.
            lock(m_startStopLock)
            {
                var sourceName = source.Name + "_" + source.SourceId;
                LogManager.WriteTrace("Playing Source {0}: Started!", sourceName);

                // stop play
                if (!StopSource())
                    return false;

                // The enclosing InputProcessingLine supplies the speaker; here its global index is
                // only used in log messages.
                var currentInputLine = Parent.ParentOrDefault<InputProcessingLine>();
                if (currentInputLine == null)
                {
                    LogManager.WriteWarning("Playing Source {0}: Line not found", sourceName);
                    return false;
                }

                if (!(currentInputLine.RootEntity is Flexa flexa))
                {
                    LogManager.WriteWarning("Playing Source {0} on line {1}: root entity not found", sourceName, currentInputLine.GlobalIndex);
                    return false;
                }

                var speaker = currentInputLine.Speaker;
                if (speaker == null)
                {
                    LogManager.WriteWarning("Playing Source {0} on {1} line {2}: speaker not found", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                    return false;
                }

                LogManager.WriteTrace("Playing Source {0} on {1} line {2}: getting linked speaker", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);

                // A missing linked speaker counts as a failure. The linked speaker's mono, stereo
                // and multichannel settings decide which channels are played.
                var linkedSpeaker = speaker.GetLinkedSpeaker();
                if (linkedSpeaker == null)
                    return false;

                // An empty source is a success with nothing routed; returning here also keeps the
                // Channels[0] lookups below in range.
                if (source.Channels.Count == 0)
                    return true;

                LogManager.WriteTrace("Playing Source {0} on {1} line {2}: getting channels to play", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);

                Audio.Entities.SourceEntities.ISourceChannel[] channels;
                // Example: a Stereo source whose linked speaker has StereoSource Right plays only
                // Channels[1]; with StereoMonoMix it plays Channels[0] and Channels[1].
                switch (source.SourceChannelsType.EditableState)
                {
                    case SourceChannelsTypeEnum.Mono:
                        if (linkedSpeaker.MonoSource == SpeakerMonoSourceEnum.Off)
                        {
                            LogManager.WriteTrace("Playing Source {0} on {1} line {2}: mono source off, nothing to play", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                            return true;
                        }
                        channels = new[] { source.Channels[0] };
                        break;
                    case SourceChannelsTypeEnum.MultichannelProcessed:
                        if (linkedSpeaker.MonoSource == SpeakerMonoSourceEnum.Off)
                        {
                            LogManager.WriteTrace("Playing Source {0} on {1} line {2}: mono source off, nothing to play", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                            return true;
                        }

                        // If the first channel is not associated with this amplifier, only that
                        // channel is played; otherwise the first two channels are played together.
                        var flexaChannel = source.Channels[0];
                        if (!flexaChannel.AssociatedAmplifiersId.Contains(flexa.Id))
                            channels = new[] { flexaChannel };
                        else
                            channels = source.Channels.Take(2).ToArray();
                        break;
                    case SourceChannelsTypeEnum.Stereo:
                        switch (linkedSpeaker.StereoSource)
                        {
                            case SpeakerStereoSourceEnum.Off:
                                LogManager.WriteTrace("Playing Source {0} on {1} line {2}: stereo source off, nothing to play", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                                return true;
                            case SpeakerStereoSourceEnum.Left:
                                channels = new[] { source.Channels[0] };
                                break;
                            case SpeakerStereoSourceEnum.Right:
                                channels = new[] { source.Channels[1] };
                                break;
                            case SpeakerStereoSourceEnum.StereoMonoMix:
                                channels = source.Channels.Take(2).ToArray();
                                break;
                            default: throw new ArgumentOutOfRangeException();
                        }
                        break;
                    case SourceChannelsTypeEnum.MultichannelSpecify:    
                        // MultiChSource is one-based. With 4 channels, MultiChSource 3 selects
                        // Channels[2], while 0 or 5 means nothing to play.
                        if (linkedSpeaker.MultiChSource < 1 || linkedSpeaker.MultiChSource > source.Channels.Count)
                        {
                            LogManager.WriteTrace("Playing Source {0} on {1} line {2}: multichannel source off, nothing to play", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                            return true;
                        }
                        channels = new[] { source.Channels[linkedSpeaker.MultiChSource - 1] };
                        break;
                    case null:
                        LogManager.WriteTrace("Playing Source {0} on {1} line {2}: not configured, nothing to play", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                        return true;
                    default: throw new ArgumentOutOfRangeException();
                }

                // Device blocks are checked only after channel selection, so the nothing-to-play
                // cases above return true even when these blocks are missing.
                var inputSource = flexa.InputSource;
                if (inputSource == null)
                {
                    LogManager.WriteWarning("Playing Source {0} on {1} line {2}: input source null", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                    return false;
                }

                var inputMatrix = flexa.InputMatrix;
                if (inputMatrix == null)
                {
                    LogManager.WriteWarning("Playing Source {0} on {1} line {2}: input matrix null", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                    return false;
                }

                // An unset format is not an error; it ends with nothing routed.
                var srcFormatObj = source.SourceFormat.EditableState;
                if (srcFormatObj == null)
                {
                    LogManager.WriteTrace("Playing Source {0} on {1} line {2}: format not configured, nothing to play", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                    return true;
                }

                LogManager.WriteTrace("Playing Source {0} on {1} line {2}: Activating channels", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);

                // usedIndex walks m_inputLinks in step with the channels handled.
                // alreadyPlayingSource collects the matrix input ids to open toward the speaker.
                var usedIndex = 0;

                var alreadyPlayingSource = new List<int>();
                for (var x = 0; x < channels.Length; ++x)
                {
                    var sourceChannel = channels[x];
                    // Re-read on each iteration, because the analog case below may rewrite
                    // srcFormat for the current channel only.
                    var srcFormat = srcFormatObj.Value;

                    switch (srcFormat)
                    {
                        case SourceFormat.Live:
                        case SourceFormat.Generator:
                        case SourceFormat.Internal:
                            // Analog-type channels that belong to this amplifier stay local
                            // sources. Channels from another amplifier must be shared, and are
                            // then reached as Wult for a Sum sharing type or as Dante otherwise.
                            var assoc = sourceChannel.AssociatedAmplifiersId;
                            if (assoc.Contains(flexa.Id))
                            {
                                break;
                            }

                            var sharing = sourceChannel.RootEntity.Sharing;
                            if (!sharing)
                            {
                                LogManager.WriteError("Playing Source {0} on {1} line {2}: can't play an analog source from another ampli", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                                return false;
                            }

                            var t = sourceChannel.RootEntity.SharingType;

                            srcFormat =
                                t == SourceSharingType.Sum ?
                                SourceFormat.Wult :
                                SourceFormat.Dante;

                            break;
                        case SourceFormat.Wult:

                        case SourceFormat.Dante: break;

                        default: throw new ArgumentOutOfRangeException();
                    }

                    // With mono mix support and two channels, the second channel rides in the same
                    // selector slot as the first. At x = 0 this reads channels[1], and the break
                    // at the end of the loop stops before x = 1, so the index never runs past the
                    // array.
                    var sourceChannelToMonoMix = m_supportsSourceMonoMix && channels.Length == 2 ? channels[x + 1] : null;

                    // A negative result means no reserved slot already carries this channel (and
                    // its mono-mix partner), so a new slot must be claimed. Otherwise the existing
                    // slot's index is used as is and no InputLink is created for it.
                    var i = getAlreadyPlayingChannel(sourceChannel, inputSource, srcFormat, sourceChannelToMonoMix);
                    if (i < 0)
                    {
                        // The slot and the first source are both looked up before any selector is
                        // written.
                        var slot = findFreeSlotChannel(inputSource);
                        if (slot == null)
                        {
                            LogManager.WriteError("Playing Source {0} on {1} line {2}: can't find a free slot", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                            return false;
                        }

                        var src = findFreeSource(sourceChannel, inputSource, srcFormat);
                        if (src == null)
                        {
                            LogManager.WriteError("Playing Source {0} on {1} line {2}: can't find the source", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                            return false;
                        }

                        // Selectors store the signal source's AbsoluteId plus one, so AbsoluteId 4
                        // is stored as 5. The mono-mix field is set to -1 (empty) unless a partner
                        // is assigned below.
                        slot.ManualSource.EditableState = src.AbsoluteId + 1;
                        if (slot.ManualSourceToMonoMix != null)
                            slot.ManualSourceToMonoMix.EditableState = -1;

                        // Network formats need the chosen digital source patched to the channel's
                        // Dante channel and transmitter names; local formats are wired by index
                        // alone.
                        if (srcFormat == SourceFormat.Dante || srcFormat == SourceFormat.Wult)
                            ((DigitalSignalSource)src).PatchDanteSync(sourceChannel.DanteChannelName, sourceChannel.DanteTransmitterName);

                        if (sourceChannelToMonoMix != null)
                        {
                            src = findFreeSource(sourceChannelToMonoMix, inputSource, srcFormat);
                            if (src == null)
                            {
                                LogManager.WriteError("Playing Source {0} on {1} line {2}: can't find the source to monomix", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                                return false;
                            }
                            slot.ManualSourceToMonoMix.EditableState = src.AbsoluteId + 1;

                            if (srcFormat == SourceFormat.Dante || srcFormat == SourceFormat.Wult)
                                ((DigitalSignalSource) src).PatchDanteSync(sourceChannelToMonoMix.DanteChannelName, sourceChannelToMonoMix.DanteTransmitterName);
                        }

                        // From here on, i is the matrix input id of the claimed slot, found by
                        // matching the input's ID against the slot's global index.
                        i = slot.GlobalIndex;

                        var input = inputMatrix.Inputs.FirstOrDefault(x => x.ID == i) as MatrixSignalInput;
                        if (input == null)
                        {
                            LogManager.WriteError("Playing Source {0} on {1} line {2}: can't find an input, maybe the device is disposed?", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                            return false;
                        }

                        // Any link left at this index is disposed, so its handlers stop writing to
                        // an old input.
                        m_inputLinks[usedIndex]?.Dispose();
                        m_inputLinks[usedIndex] = new InputLink(input, source);
                    }

                    // AddIfNotExist keeps one entry per input, so two channels found on the same
                    // slot open a single node.
                    alreadyPlayingSource.AddIfNotExist(i);
                    ++usedIndex;

                    // In mono-mix mode both channels were handled by this one slot.
                    if (sourceChannelToMonoMix != null)
                        break;
                }

                LogManager.WriteTrace("Playing Source {0} on {1} line {2}: Activating matrix nodes", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);

                // Two inputs feeding the speaker each get -6 so their sum is attenuated; a single
                // input passes at 0. In mono-mix mode the list holds one input, so the weight is
                // 0.
                var weight = alreadyPlayingSource.Count == 2 ? -6 : 0;
                foreach(var channelId in alreadyPlayingSource)
                {
                    // Nodes are addressed by the input id and by the speaker's global index as the
                    // output id.
                    var node = inputMatrix.Blocks.OfType<SignalLink>().FirstOrDefault(x => x.Input.ID == channelId && x.Output.ID == speaker.GlobalIndex);
                    if (node == null)
                    {
                        LogManager.WriteError("Playing Source {0} on {1} line {2}: node not found", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);
                        return false;
                    }
                    node.Weight.EditableState = weight;
                    node.MuteState.EditableState = false;
                }

                inputMatrix.AdvancedModeEnable.EditableState = true;

                LogManager.WriteTrace("Playing Source {0} on {1} line {2}: Completed!", sourceName, flexa.UniqueId, currentInputLine.GlobalIndex);

                return true;
            }
        }

        /// <summary>
        /// Drops the gain and mute links without touching the matrix or selectors. The routing
        /// stays as it is, but later source gain and mute changes are no longer copied to the
        /// inputs.
        /// </summary>
        public void OnSourceChangedFromExternal()
        {
            lock (m_startStopLock)
            {
                for (var x = 0; x < m_inputLinks.Length; ++x)
                {
                    m_inputLinks[x]?.Dispose();
                    m_inputLinks[x] = null;
                }
            }
        }

        /// <summary>
        /// Links are released first and unconditionally, so even a false return leaves no handlers
        /// attached.
        /// </summary>
        public bool StopSource()
        {
            lock(m_startStopLock)
            {
                for (var x = 0; x < m_inputLinks.Length; ++x)
                {
                    m_inputLinks[x]?.Dispose();
                    m_inputLinks[x] = null;
                }

                if (!(Parent.RootEntity is Flexa flexa))
                {
                    LogManager.WriteWarning("Stop Source: No root entity");
                    return false;
                }

                var currentInputLine = Parent.ParentOrDefault<InputProcessingLine>();
                if (currentInputLine == null)
                {
                    LogManager.WriteWarning("Stopping Source on {0}: Null input line", flexa.UniqueId);
                    return false;
                }

                LogManager.WriteTrace("Stopping Source on {0} line {1}: Started!", flexa.UniqueId, currentInputLine.GlobalIndex);

                var inputSource = flexa.InputSource;
                if (inputSource == null)
                {
                    LogManager.WriteWarning("Stopping Source on {0} line {1}: Null input source", flexa.UniqueId, currentInputLine.GlobalIndex);
                    return false;
                }

                var inputMatrix = flexa.InputMatrix;
                if (inputMatrix == null)
                {
                    LogManager.WriteWarning("Stopping Source on {0} line {1}: Null input matrix", flexa.UniqueId, currentInputLine.GlobalIndex);
                    return false;
                }

                LogManager.WriteTrace("Stopping Source on {0} line {1}: Unlink matrix", flexa.UniqueId, currentInputLine.GlobalIndex);

                // Closes every node feeding this line's output by setting its weight to negative
                // infinity; nodes of other outputs keep their weights.
                foreach (var sl in inputMatrix.Blocks.OfType<SignalLink>().Where(x => x.Output.ID == currentInputLine.GlobalIndex))
                {
                    sl.Weight.EditableState = Double.NegativeInfinity;
                }

                LogManager.WriteTrace("Stopping Source on {0} line {1}: Clear unused matrix columns", flexa.UniqueId, currentInputLine.GlobalIndex);

                // An input whose nodes are all below -60 reaches no output, so its selector slot
                // is freed and its previous source ids are remembered for unpatching. Example: an
                // input with weights -inf and -80 is freed; one with -inf and 0 is kept.
                var nodes = inputMatrix.Blocks.OfType<SignalLink>().GroupBy(x => x.Input.ID);
                var zonesToDiscard = new List<int>();
                foreach (var node in nodes)
                {
                    if (node.All(x => x.Weight.EditableState < -60))
                    {
                        if (!(inputMatrix.Inputs.FirstOrDefault(x => x.ID == node.Key) is MatrixSignalInput))
                        {
                            LogManager.WriteWarning("Stopping Source on {0} line {1}: Node {2}-? input not found", flexa.UniqueId, currentInputLine.GlobalIndex, node.Key);
                            continue;
                        }

                        var inputLine = inputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().FirstOrDefault(x => x.GlobalIndex == node.Key);
                        // A stored value of 0 is skipped with a warning. A value of -1 passes
                        // through and is filtered out later by the <= 0 check.
                        if (inputLine == null || inputLine.SourceSelector.ManualSource.EditableState == 0)
                        {
                            LogManager.WriteWarning("Stopping Source on {0} line {1}: Node {2}-? input line not found", flexa.UniqueId, currentInputLine.GlobalIndex, node.Key);
                            continue;
                        }

                        // The old encoded id is recorded before the selector is cleared to -1.
                        zonesToDiscard.Add(inputLine.SourceSelector.ManualSource.EditableState);

                        inputLine.SourceSelector.ManualSource.EditableState = -1;
                        if (inputLine.SourceSelector.ManualSourceToMonoMix != null)
                        {
                            zonesToDiscard.Add(inputLine.SourceSelector.ManualSourceToMonoMix.EditableState);
                            inputLine.SourceSelector.ManualSourceToMonoMix.EditableState = -1;
                        }
                    }
                }

                // Distinct avoids unpatching the same source twice when several freed selectors
                // pointed at it.
                foreach (var manualId in zonesToDiscard.Distinct())
                {
                    if (manualId <= 0)
                        continue;

                    // A source still referenced by any reserved selector, as main or mono-mix
                    // source, keeps its patch.
                    var anyOtherUsing = inputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>()
                        .Where(x => x.IsReservedForZone)
                        .Any(inputLine => manualId == inputLine.SourceSelector.ManualSource.EditableState || manualId == inputLine.SourceSelector.ManualSourceToMonoMix?.EditableState);

                    if (anyOtherUsing)
                        continue;

                    // Decodes the stored id back to an AbsoluteId. Only digital sources are
                    // unpatched; if no DigitalSignalSource has that id, FirstOrDefault gives null
                    // and the call is skipped.
                    var srcId = manualId - 1;
                    inputSource.Sources.OfType<DigitalSignalSource>().FirstOrDefault(x => x.AbsoluteId == srcId)
                        ?.PatchDanteSync(PatchingData.None);
                }

                LogManager.WriteTrace("Stopping Source on {0} line {1}: Source stopped", flexa.UniqueId, currentInputLine.GlobalIndex);

                return true;
            }
        }

        /// <summary>
        /// Returns the first zone-reserved selector that is empty (stored id 0 or less) or whose
        /// digital source is not patched to Dante. A selector pointing at a non-digital or unknown
        /// source counts as busy. Returns null when no reserved selector qualifies.
        /// </summary>
        private static SourceSelector findFreeSlotChannel(InputSource inputSource)
        {
            return inputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>()
                .Where(x => x.IsReservedForZone)
                .Select(x => x.SourceSelector)
                .FirstOrDefault(x => {
                    var id = x.ManualSource.EditableState - 1;
                    if (id < 0)
                        return true;

                    var source = inputSource.Sources.OfType<DigitalSignalSource>().FirstOrDefault(y => y.AbsoluteId == id);
                    if (source == null)
                        return false;

                    return !source.IsPatchedToDante();
                });
        }

        /// <summary>
        /// Network formats return null unless the model supports Dante or AES67 respectively. Local
        /// formats return the source whose AbsoluteId equals the channel's associated signal source
        /// index.
        /// </summary>
        private static ISignalSource findFreeSource(ISourceChannel sourceChannel, InputSource inputSource, SourceFormat srcFormat)
        {
            switch(srcFormat)
            {
                case SourceFormat.Wult:
                case SourceFormat.Dante:
                    {
                        if (srcFormat == SourceFormat.Dante)
                        {
                            if (!(inputSource.RootEntity?.Model is ISupportDanteSource))
                                return null;
                        }
                        else
                        {
                            if (!(inputSource.RootEntity?.Model is DalroVio.Entities.Interfaces.ISupportAes67Source))
                                return null;
                        }

                        // Gathers the decoded source ids held by reserved selectors. A mono-mix id
                        // counts only when the main id is set, and empty ids (below 0) are
                        // dropped.
                        var usedSorces = inputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>()
                            .Where(x => x.IsReservedForZone)
                            .SelectMany(x => {
                                var id = x.SourceSelector.ManualSource.EditableState - 1;
                                var idMonoMix = id >= 0 ? x.SourceSelector.ManualSourceToMonoMix?.EditableState - 1 ?? -1 : -1;
                                return new[] { id, idMonoMix };
                            })
                            .Where(x => x >= 0).Distinct().ToList();

                        // A digital source qualifies if no reserved selector uses it, if it is not
                        // patched, or if it is already patched to this channel's transmitter and
                        // channel name, which lets zones share one patched source.
                        return inputSource.Sources.OfType<DigitalSignalSource>().FirstOrDefault(x => {
                            if (!usedSorces.Contains(x.AbsoluteId))
                                return true;

                            if (!x.IsPatchedToDante())
                                return true;

                            return (x.GetTappedChannelPatchable() == sourceChannel.DanteChannelName) && (x.TappedDevice == sourceChannel.DanteTransmitterName);
                        });
                    }
                case SourceFormat.Live:
                case SourceFormat.Generator:
                case SourceFormat.Internal:
                    return inputSource.Sources.FirstOrDefault(x => x.AbsoluteId == sourceChannel.AssociatedSignalSourceIndex);
                default: throw new ArgumentOutOfRangeException(nameof(srcFormat), srcFormat, null);
            }
        }

        /// <summary>
        /// Finds a reserved selector already carrying the channel, and the mono-mix channel when
        /// one is given, and returns its GlobalIndexForUser minus one. With no match,
        /// FirstOrDefault on the int sequence yields 0, so the result is -1.
        /// </summary>
        private static int getAlreadyPlayingChannel(ISourceChannel sourceChannel, InputSource inputSource, SourceFormat srcFormat, ISourceChannel sourceChannelToMonoMix)
        {
            return inputSource.ProcessingLines.OfType<SourceSelectorSignalProcessingLine>().SelectWhere((SourceSelectorSignalProcessingLine x, out int res) => {
                res = x.SourceSelector.GlobalIndexForUser;
                if (!x.IsReservedForZone)
                    return false;

                var sourceId = x.SourceSelector.ManualSource.EditableState - 1;
                if (sourceId < 0)
                    return false;

                // When no mono-mix channel is requested, a selector that already mixes a second
                // source is not matched, so single-channel and mono-mix slots are not mixed up.
                var monoId = (x.SourceSelector.ManualSourceToMonoMix?.EditableState ?? 0) - 1;
                if (sourceChannelToMonoMix == null)
                {
                    if (monoId >= 0)
                        return false;
                }

                switch (srcFormat)
                {
                    case SourceFormat.Wult:
                    case SourceFormat.Dante:
                        {
                            // Digital slots match on the transmitter device and channel name of
                            // the patched source, not on its id.
                            if (!isDanteChannelUsingTx(sourceId, sourceChannel))
                                return false;

                            return (sourceChannelToMonoMix == null) || isDanteChannelUsingTx(monoId, sourceChannelToMonoMix);
                        }
                    case SourceFormat.Live:
                    case SourceFormat.Generator:
                    case SourceFormat.Internal:
                        {
                            // Local slots match when the decoded id equals the channel's
                            // associated signal source index, and likewise for the mono-mix
                            // partner.
                            if (sourceId != sourceChannel.AssociatedSignalSourceIndex)
                                return false;

                            if (sourceChannelToMonoMix == null)
                                return true;

                            return monoId == sourceChannelToMonoMix.AssociatedSignalSourceIndex;
                        }
                    default: throw new ArgumentOutOfRangeException();
                }
            }).FirstOrDefault() - 1;

            // Returns false when no digital source has the given id.
            bool isDanteChannelUsingTx(int id, ISourceChannel channel)
            {
                var source = inputSource.Sources.OfType<DigitalSignalSource>().FirstOrDefault(y => y.AbsoluteId == id);
                if (source == null)
                    return false;

                return (source.TappedDevice == channel.DanteTransmitterName) && (source.GetTappedChannelPatchable() == channel.DanteChannelName);
            }
        }

        /// <summary>
        /// Keeps one matrix input's gain and mute equal to the source's. Values are copied at
        /// construction and again on each change, until the link is disposed.
        /// </summary>
        private class InputLink : DisposableBase
        {
            public InputLink(MatrixSignalInput input, Audio.Entities.SourceEntities.ISourceEntity source)
            {
                m_input = input;
                m_source = source;
                m_source.Gain.PropertyChanged += Gain_PropertyChanged;
                m_source.Mute.PropertyChanged += Mute_PropertyChanged;
                // Initial copy, so the input matches the source before any change event arrives.
                m_input.Mute.EditableState = m_source.Mute.EditableState;
                m_input.Gain.EditableState = m_source.Gain.EditableState;
            }

            private void Mute_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(m_source.Mute.EditableState))
                {
                    // Changes raised while IsSyncronizingFrom4221 is set are not forwarded to the
                    // input.
                    if (m_source.IsSyncronizingFrom4221.Value)
                        return;

                    m_input.Mute.EditableState = m_source.Mute.EditableState;
                }
            }

            private void Gain_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(m_source.Gain.EditableState))
                {
                    if (m_source.IsSyncronizingFrom4221.Value)
                        return;

                    m_input.Gain.EditableState = m_source.Gain.EditableState;
                }
            }

            /// <summary>
            /// Unsubscribes first so the source's events no longer reach this link, then clears
            /// both references.
            /// </summary>
            protected override void DisposeManagedResources()
            {
                m_source.Gain.PropertyChanged -= Gain_PropertyChanged;
                m_source.Mute.PropertyChanged -= Mute_PropertyChanged;
                m_source = null;
                m_input = null;
                base.DisposeManagedResources();
            }

            private MatrixSignalInput m_input;
            private Audio.Entities.SourceEntities.ISourceEntity m_source;
        }

        private readonly InputLink[] m_inputLinks;
        private readonly Boolean m_supportsSourceMonoMix;
        /// <summary>
        /// Guards PlaySource, StopSource and OnSourceChangedFromExternal, so one routing change
        /// finishes before another starts and m_inputLinks is not touched concurrently.
        /// </summary>
        private readonly object m_startStopLock = new object();
    }
}
