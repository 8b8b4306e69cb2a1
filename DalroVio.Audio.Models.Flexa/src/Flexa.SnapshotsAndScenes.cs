/*
 * Decides when a device's Dante receive flows are newly exhausted and generates status snapshots.
 * It also reserves input channels for zones, builds the install-system status, and applies
 * speaker, zone and sub-zone scene values to the input processing lines. ShouldNotifyOutOfFlows
 * keeps the shared m_outOfFlowsAlreadyNotified flag between calls, so it reports each overflow
 * only once. The Stream overloads of TryGenerateSnapshot hand the work to SnapshotHelper. The path
 * overloads create or truncate the target file and close it once the snapshot is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common._Amplifier.Interfaces;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.InstallSys;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.GreyBoxes;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Utilities;
using DalroVio.Audio.Windows;
using ISourceEntity = DalroVio.Audio.Entities.SourceEntities.ISourceEntity;

namespace DalroVio.Audio.Models.Flexa
{
    public abstract partial class Flexa : SynchronizableEntity,
            IRequireInternalZoneSceneUpdate, IRequireInternalSpeakerSceneUpdate,
            ICheckSupportForSources, IInstSysDevice, IInstSysStatusAware<DeviceStatus>
    {
        /// <summary>
        /// Returns true only on the first call that finds the flows exhausted. Every path that
        /// finds enough flows clears m_outOfFlowsAlreadyNotified, so a later overflow is reported
        /// again.
        /// </summary>
        public virtual bool ShouldNotifyOutOfFlows()
        {
            if (!(Model is ISupportDanteSource dev)) // if it's not a device to support dante exit
            {
                return false;
            }

            // The receive-flow budget that every check below compares against.
            var maxFlows = dev.ReceiveFlows;

            var usedZones = Zoneables
                .SelectMany(x => x.Zones)
                .Distinct()
                .ToList();

            // Exits early when there are fewer distinct zones than flows. A zone count equal to
            // maxFlows goes on to the transmitter checks.
            if (usedZones.Count < maxFlows)
            {
                m_outOfFlowsAlreadyNotified = false;
                return false;
            }

            List<string> allTransmitters = new List<string>();

            // Creazione matrice zone X trasmettitori
            List<List<string>> transmittersPerZone = new List<List<string>>();
            foreach (IZone zone in usedZones)
            {
                // Collects the distinct, non-blank Dante transmitter names of this zone's
                // single-channel sources. Sources with any other channel count are ignored.
                List<string> transmitters = zone.Zoned
                    .OfType<ISourceEntity>()
                    .Where(x => x.Channels.Count == 1)
                    .Select(x => x.Channels[0].DanteTransmitterName)
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Distinct()
                    .ToList();

                // Zones with no named transmitter add nothing to either count, so they cannot push
                // the device over its budget.
                if (transmitters.Count == 0)
                {
                    continue;
                }

                // per verifica secondo criterio: "conto il num di trasmettitori unici usati in tutte le zone"
                allTransmitters.AddRangeIfNotExist(transmitters);
                // per verifica primo criterio: "conto il trasmettitori usati in ciascuna zona e vado a prendere il max"
                transmittersPerZone.Add(transmitters);
            }

            // Only zones that use at least one transmitter are counted here.
            if (transmittersPerZone.Count <= maxFlows)
            {
                m_outOfFlowsAlreadyNotified = false;
                return false;
            }

            if (allTransmitters.Count <= maxFlows)
            {
                m_outOfFlowsAlreadyNotified = false;
                return false;
            }

            // Takes the largest of three demand estimates. The first is the highest number of
            // distinct transmitters in any single zone. The third adds 2 for each entry of
            // allTransmitters that appears again later in the list. For example, with maxFlows 4,
            // zones using {A,B,C}, {D} and {E} up to 6 zones, and 3 as the largest per-zone count,
            // the result is 3, which fits, so the method returns false.
            if (new[]
            {
                (from x in transmittersPerZone
                    from y in x
                    from z in allTransmitters
                    where y == z
                    select new {x, y}).GroupBy(x => x.x).Select(x => x.Select(y => y.y).Distinct().Count())
                    .Max(),
                transmittersPerZone
                    .Select(currentZone => currentZone
                         .Where(x => !allTransmitters.Contains(x)).ToList())
                    .TakeWhile((t, i) => i < transmittersPerZone.Count - 1 && t.Intersect(
                                             transmittersPerZone.Skip(i + 1)
                                                 .Select(y => y.Where(x => !allTransmitters.Contains(x)).ToList()).SelectMany(x => x).Distinct()).Any())
                    .Aggregate(0, (sum, current) => sum + (current.Count * 2)),
                allTransmitters.Where((t, i) => i < allTransmitters.Count - 1 && allTransmitters.Skip(i + 1).Contains(t)).Aggregate(0, (sum, current) => sum + 2)
            }.Max() <= maxFlows)
            {
                m_outOfFlowsAlreadyNotified = false;
                return false;
            }

            // Raises the flag so that repeated calls return false until the overflow clears.
            var result = !m_outOfFlowsAlreadyNotified;
            m_outOfFlowsAlreadyNotified = true;
            return result;
        }

        public bool TryGenerateSnapshot(string outPath, string snapshotName, bool includeGroups)
        {
            // FileMode.Create replaces any existing file. The using declaration closes the stream
            // after the snapshot returns.
            using var _ = new FileStream(outPath, FileMode.Create);
            return TryGenerateSnapshot(_, snapshotName, includeGroups);
        }

        public virtual bool TryGenerateSnapshot(Stream stream, string snapshotName = "4221Status",
            bool includeGroups = false)
        {
            // The default snapshot name is passed through unchanged. Groups are left out unless
            // includeGroups is set.
            return SnapshotHelper.CreateSnapshot(this, stream, snapshotName, includeGroups);
        }

        /// <summary>
        /// Marks the leading input channels as reserved for zone routing, both on the source
        /// selector and on the input matrix. Does nothing until both exist.
        /// </summary>
        public void UpdateZoneReservedLines()
        {
            var inputSource = InputSource;
            var inputMatrix = InputMatrix;
            if (inputSource == null || inputMatrix == null)
            {
                return;
            }

            // Reserves two lines per distinct zone, but never fewer than the number of zoneables
            // that have a zone. For example, 3 zones and 4 zoned zoneables give Max(6, 4) = 6, so
            // channels 0 to 5 are reserved and the rest are released.
            int numLines = Math.Max(Zoneables.SelectMany(x => x.Zones).Distinct().Count() * 2, Zoneables.Count(x => x.Zones.Count > 0));
            for (int i = 0; i < NumberOfInputChannels; i++)
            {
                bool isReserved = i < numLines;
                // Entries of another type are left untouched. Every matching entry is rewritten,
                // so a channel that was reserved before is freed once numLines shrinks.
                if (inputSource.ProcessingLines?[i] is SourceSelectorSignalProcessingLine inputLine)
                {
                    inputLine.IsReservedForZone = isReserved;
                }
                if (inputMatrix.Inputs?[i] is MatrixSignalInput inMatrix)
                {
                    inMatrix.IsReservedForZone = isReserved;
                }
            }
        }

        public bool SupportSource(SourceFormat? format, SourceChannelsTypeEnum? type, int channels)
        {
            // Only mono sources are restricted: they need a model that supports a mono mix. A null
            // type, the format and the channel count never cause a rejection.
            return type != SourceChannelsTypeEnum.Mono || Model is ISupportSourceMonoMix;
        }

        public bool TryGenerateSnapshot(string outPath)
        {
            using var _ = new FileStream(outPath, FileMode.Create);
            // Unlike the three-argument overload, this one includes groups.
            return TryGenerateSnapshot(_, "4221Status", true);
        }

        public DeviceStatus GetInstallSysStatus()
        {
            var sources = findLinkedSources();
            // A wrapper is looked up only for linked devices. When it is found, its non-empty
            // EasySwapId replaces Serial in the reported serial number.
            var wrapper = IsLinked ? PIoC.Get<IAudioPluginHost>().AudioSystem.RemoteEntities.FirstOrDefault(x => x.LinkId == LinkId) : null;
            return new DeviceStatus
            {
                Id = DeviceId,
                Model = Model.UniqueId,
                Name = Name,
                SerialNumber = string.IsNullOrEmpty(wrapper?.EasySwapId) ? Serial : wrapper.EasySwapId,

                IsDante = Model is ISupportDanteSource,
                IsAES67 = Model is ISupportAes67Source,

                Speakers = this.Ways.SelectMany(x => x.LinkedSpeakerWays)
                    .Select(x => x.Parent)
                    .Distinct()
                    .Where(x => x.Zones.Count > 0)
                    .Select(x => x.SpeakerId)
                    .ToList(),

                Sources = sources.OrderBy(x => x.GetMinSharedChannelIndex())
                    .Select(x => new DeviceSourceStatus
                    {
                        Id = x.SourceId,
                        Type = x.SourceFormat.EditableState == null ? SourceFormat.Unknown : (SourceFormat)x.SourceFormat.EditableState,
                    }).ToList(),

                AvailableSourceChannels = InputSourceLines.OfType<SourceSelectorSignalProcessingLine>()
                    .Where(x => x.IsReservedForZone)    // only lines with zone input matrix
                    .Select(x => (uint)x.GlobalIndex)
                    .ToList(),

                AvailableTxTransmitterChannels = DanteOuts.Where(x => x.IsAutomatic.EditableState)
                    .Select(x => (uint)x.GlobalIndex)
                    .Take(getSharedSourcesWeight(sources))
                    .ToList(),

                MinFirmwareVersion = (Model as IProvideFirmwareReferences)?.ReferenceFwVersion.ReferenceFirmwareVersion.ToString(),
            };
        }

        public bool SetInstallSysStatus(DeviceStatus status)
        {
            // Always throws, so a status cannot be pushed into this device through this interface.
            throw new NotSupportedException();
        }

        public bool IsValidSpeakerSceneStatus(SpeakerSceneStatus status)
        {
            // True when an input processing line's speaker resolves to a linked speaker with the
            // requested id. False when processing or its lines are null.
            return InputProcessing
                    ?.ProcessingLines
                    ?.OfType<InputProcessingLine>()
                    .FirstOrDefault(x => x.Speaker?.GetLinkedSpeaker()?.SpeakerId == status.SpeakerId) != null;
        }

        public void UpdateSpeakerSceneStatus(SpeakerSceneStatus status)
        {
            // Uses the same lookup as IsValidSpeakerSceneStatus and applies the status to the
            // first match only.
            var line = InputProcessing
                    ?.ProcessingLines
                    ?.OfType<InputProcessingLine>()
                    .FirstOrDefault(x => x.Speaker?.GetLinkedSpeaker()?.SpeakerId == status.SpeakerId);
            if (line == null)
            {
                return;
            }

            // The scene carries linear gain, which is converted to dB before being stored.
            line.Gain.Gain.SetEditableStatePausing(ConversionHelper.LinearToDB(status.Gain));
            line.Mute.Mute.SetEditableStatePausing(status.Mute);
            line.Polarity.Polarity.SetEditableStatePausing(status.Polarity);
            line.Delay.Delay.SetEditableStatePausing(status.Delay);
        }

        public bool IsValidSubZoneSceneStatus(SubZoneSceneStatus status)
        {
            return InputProcessing?.ProcessingLines?.OfType<InputProcessingLine>().Where(x => x.ZoneDetails.SubZone.SubZoneId.EditableState == status.SubZoneId) != null;
        }

        public bool IsValidZoneSceneStatus(ZoneSceneStatus status)
        {
            return InputProcessing?.ProcessingLines?.OfType<InputProcessingLine>().Where(x => x.ZoneDetails.ZoneId.EditableState == status.ZoneId) != null;
        }

        public void UpdateSubZoneSceneStatus(SubZoneSceneStatus status)
        {
            // Every line in the sub-zone gets the same dB gain. Mute is not part of a sub-zone
            // scene.
            var lines = InputProcessing?.ProcessingLines?.OfType<InputProcessingLine>().Where(x => x.ZoneDetails.SubZone.SubZoneId.EditableState == status.SubZoneId);
            if (lines != null)
            {
                foreach (var line in lines)
                {
                    line.ZoneDetails.SubZone.Gain.Gain.SetEditableStatePausing(ConversionHelper.LinearToDB(status.Gain));
                }
            }
        }

        public void UpdateZoneSceneStatus(ZoneSceneStatus status)
        {
            // Applies gain, converted from linear to dB, and mute to every line whose zone id
            // matches.
            var line = InputProcessing?.ProcessingLines?.OfType<InputProcessingLine>().Where(x => x.ZoneDetails.ZoneId.EditableState == status.ZoneId);
            if (line != null)
            {
                foreach (var t in line)
                {
                    t.ZoneDetails.Gain.Gain.SetEditableStatePausing(ConversionHelper.LinearToDB(status.Gain));
                    t.ZoneDetails.Mute.Mute.SetEditableStatePausing(status.Mute);
                }
            }
        }
    }
}
