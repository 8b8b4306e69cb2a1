/*
 * Converts audio status entries from one device family's layout to another's. The exported
 * converter joins the source and destination family IDs into a key and looks up a registered
 * converter for that pair; if there is none, it hands back the entry's own status unchanged. The
 * one registered converter rebuilds only output-equalizer and layer input-equalizer statuses and
 * returns null for any other Id. It copies a few registry values under new keys, then decodes each
 * filter's serialized byte buffer into a BlockStatus with lowercase keys. The first byte of each
 * buffer is a version number, and it picks the order in which the fields are read.
 */
using DalroVio.Audio.Entities.Status;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Entities;
using DalroVio.FastSerialization;

namespace DalroVio.Audio.Windows
{
    /// <summary>
    /// MEF export, so a composition container can supply this class wherever an
    /// IComponentContainerStatusConverter is imported.
    /// </summary>
    [Export(typeof(IComponentContainerStatusConverter))]
    public class ComponentContainerStatusConverter : IComponentContainerStatusConverter
    {
        /// <summary>
        /// Keyed by "sourceFamilyID_destinationFamilyID" strings in the same form Convert builds.
        /// The values hold no state, so one instance serves every call.
        /// </summary>
        readonly Dictionary<string, BaseComponentContainerStatusConverter> m_availableConverters;

        public ComponentContainerStatusConverter()
        {
            m_availableConverters = new Dictionary<string, BaseComponentContainerStatusConverter>();
            // The key must match the string Convert formats from the two family IDs exactly, minus
            // signs included.
            m_availableConverters.Add("-4261834_-1028161494", new KSeriesToXSeriesStatusConverter());
        }

        /// <summary>
        /// When no converter matches, this returns entry.Status itself, not a copy. When a
        /// converter matches but does not handle the Id, it returns that converter's null instead
        /// of the original status.
        /// </summary>
        public BaseStatus Convert(AudioSystemStatusEntity entry, int sourceFamilyID, int destinationFamilyID)
        {
            // For example, source 5 and destination 7 give the key "5_7".
            var key = string.Format("{0}_{1}", sourceFamilyID, destinationFamilyID);
            if (m_availableConverters.ContainsKey(key))
                return m_availableConverters[key].Convert(entry);
            else
                return entry.Status;

        }
    }

    /// <summary>
    /// Base converter whose default Convert returns null, meaning nothing was converted.
    /// </summary>
    public class BaseComponentContainerStatusConverter
    {
        public virtual BaseStatus Convert(AudioSystemStatusEntity entry)
        {
            return null;
        }
    }

    public class KSeriesToXSeriesStatusConverter : BaseComponentContainerStatusConverter
    {
        /// <summary>
        /// Picks a conversion by the status Id. An output-equalizer Id returns early, and an Id
        /// matching neither test yields null.
        /// </summary>
        public override BaseStatus Convert(AudioSystemStatusEntity entry)
        {
            var convertedEntry = new BaseStatus();

            if (entry.Status.Id.StartsWith("OutputEqualizer"))
            {
                convertOutputEq(ref convertedEntry, entry);
                return convertedEntry;
            }

            // The Id needs both the "Layer" prefix and the "InputEqualizer" substring, for example
            // "Layer1_InputEqualizer".
            if (entry.Status.Id.StartsWith("Layer") && entry.Status.Id.Contains("InputEqualizer"))
            {
                convertInputEq(ref convertedEntry, entry);
                return convertedEntry;
            }

            return null;
        }

        /// <summary>
        /// Fills the status in place. Its source key "Mode" becomes "mode", and every filter ID
        /// listed in "Filters" is decoded separately.
        /// </summary>
        private void convertInputEq(ref BaseStatus status, AudioSystemStatusEntity entry)
        {
            status.Id = entry.Status.Id;
            status.Registry.Add("DeviceFamilyId", entry.Status.Registry["DeviceFamilyId"]);

            status.Registry.Add("mode", entry.Status.Registry["Mode"]);
            // The value must be a uint[]. Filter ID 3, for example, reads the buffer stored under
            // "id3" and writes the result to "filters.3".
            uint[] filtersIds = (uint[])entry.Status.Registry["Filters"];
            foreach (var filter in filtersIds)
            {
                byte[] filterBuffer = (byte[])entry.Status.Registry[string.Format("id{0}", filter)];
                status.Registry.Add(string.Format("filters.{0}", filter), getInputEqFilter(filter, filterBuffer));
            }
        }

        /// <summary>
        /// A null buffer yields an empty BlockStatus with no keys at all.
        /// </summary>
        private BlockStatus getInputEqFilter(uint filterId, byte[] filterStatus)
        {
            var filter = new BlockStatus();
            if (filterStatus != null)
            {
                using (var stReader = new SerializationReader(filterStatus))
                {
                    // In version 1 the shelf type comes first and enable last. Any other version
                    // byte uses the layout with enable first and type last, and the field types
                    // are the same in both.
                    var version = stReader.ReadByte();
                    DualRaisedCosineShelfType type;
                    double gainA, gainB, frequencyA, frequencyB, slopeA, slopeB;
                    bool enable;

                    switch (version)
                    {
                        case 0x01:
                            // The shelf type is stored as a 32-bit unsigned value, while the
                            // crossover and parametric filters below store theirs as 16-bit.
                            type = (DualRaisedCosineShelfType)stReader.ReadUInt32();
                            frequencyA = stReader.ReadDouble();
                            frequencyB = stReader.ReadDouble();
                            gainA = stReader.ReadDouble();
                            gainB = stReader.ReadDouble();
                            slopeA = stReader.ReadDouble();
                            slopeB = stReader.ReadDouble();
                            enable = stReader.ReadBoolean();
                            break;
                        default:
                            enable = stReader.ReadBoolean();
                            frequencyA = stReader.ReadDouble();
                            frequencyB = stReader.ReadDouble();
                            gainA = stReader.ReadDouble();
                            gainB = stReader.ReadDouble();
                            slopeA = stReader.ReadDouble();
                            slopeB = stReader.ReadDouble();
                            type = (DualRaisedCosineShelfType)stReader.ReadUInt32();
                            break;
                    }

                    // The same lowercase keys are written whatever the buffer version was.
                    filter.Registry.Add("enable", enable);
                    filter.Registry.Add("type", type);
                    filter.Registry.Add("frequencya", frequencyA);
                    filter.Registry.Add("frequencyb", frequencyB);
                    filter.Registry.Add("slopea", slopeA);
                    filter.Registry.Add("slopeb", slopeB);
                    filter.Registry.Add("gaina", gainA);
                    filter.Registry.Add("gainb", gainB);
                }
            }
            return filter;
        }

        /// <summary>
        /// Renames the three OutputEqualizer_-prefixed gain, delay and phase-reverse values to
        /// "gain", "delay" and "polarity", then builds a single layer of filters.
        /// </summary>
        private void convertOutputEq(ref BaseStatus status, AudioSystemStatusEntity entry)
        {
            status.Id = entry.Status.Id;
            status.Registry.Add("DeviceFamilyId", entry.Status.Registry["DeviceFamilyId"]);
            status.Registry.Add("gain", entry.Status.Registry["OutputEqualizer_Outputequalizergain"]);
            status.Registry.Add("delay", entry.Status.Registry["OutputEqualizer_Outputequalizerdelay"]);
            status.Registry.Add("polarity", entry.Status.Registry["OutputEqualizer_Phasereverse"]);


            // The layer is added even when there are no children, so "layers.0" is always present,
            // though it may hold no filters.
            BlockStatus layer = new BlockStatus();
            if (entry.ChildrenStatus != null && entry.ChildrenStatus.Count > 0)
            {
                // Only the first child status is read, and its buffers are keyed "id{slot}_buf".
                // Slot 0 is the custom FIR and slot 1 the first crossover.
                layer.Registry.Add("filters.0", GetCustomFir(entry.ChildrenStatus[0], 0));
                layer.Registry.Add("filters.1", GetXOverFilter(entry.ChildrenStatus[0], 1));

                // i runs from 0 to 15 and maps to slots 2 to 17; i = 0, for example, reads
                // "id2_buf" and writes "filters.2".
                for (var i = 0; i < 16; i++)
                {
                    layer.Registry.Add(string.Format("filters.{0}", (i + 2)), GetParametricFilter(entry.ChildrenStatus[0], i + 2));
                }

                // The second crossover sits after the sixteen parametric bands, at slot 18.
                layer.Registry.Add("filters.18", GetXOverFilter(entry.ChildrenStatus[0], 18));
            }

            status.Registry.Add("layers.0", layer);
        }

        /// <summary>
        /// If "id{filterID}_buf" is missing or does not hold a byte[], the block carries only the
        /// family ID.
        /// </summary>
        private BlockStatus GetCustomFir(BaseStatus source, int filterID)
        {
            var target = new BlockStatus();
            addFamilyId(ref target, source);
            object blocks;
            if (source.Registry.TryGetValue(string.Format("id{0}_buf", filterID), out blocks))
            {
                var blockData = blocks as byte[];
                if (blockData != null)
                    using (var buffer = new SerializationReader(blockData))
                    {
                        int savedTaps = 0;
                        double[] firTaps = null;
                        var version = buffer.ReadByte();
                        switch (version)
                        {
                            // Version 0 stores no sampling rate, so FS_32000 is assumed. The taps
                            // go into a fixed array of 384, so the list always has 384 entries,
                            // with zeros after the stored count; 100 stored taps, for example,
                            // give 384 list entries and a "tapsnumber" of 100.
                            case 0x00:
                                firTaps = new double[384];
                                target.Registry.Add("enable", buffer.ReadBoolean());
                                target.Registry.Add("samplingrate", SamplingRate.FS_32000);
                                int numTaps = buffer.ReadInt32();
                                savedTaps = numTaps;
                                for (int tapsCount = 0; tapsCount < numTaps; tapsCount++)
                                {
                                    firTaps[tapsCount] = buffer.ReadDouble();
                                }
                                break;

                            // Version 1 stores the sampling rate as a uint and sizes the array
                            // exactly to the tap count.
                            case 0x01:
                                target.Registry.Add("enable", buffer.ReadBoolean());
                                target.Registry.Add("samplingrate", (SamplingRate)buffer.ReadUInt32());
                                savedTaps = buffer.ReadInt32();
                                firTaps = new double[savedTaps];
                                for (int tapsCount = 0; tapsCount < savedTaps; tapsCount++)
                                {
                                    firTaps[tapsCount] = buffer.ReadDouble();
                                }
                                break;
                        }

                        var taps = new List<double>();
                        taps.AddRange(firTaps);
                        target.Registry.Add("taps", taps);
                        // "tapsnumber" holds the count read from the buffer, which for version 0
                        // can be smaller than the length of the taps list.
                        target.Registry.Add("tapsnumber", savedTaps);
                    }
            }

            return target;
        }

        /// <summary>
        /// Copies DeviceFamilyId only when the source has it; otherwise the block gets no such key.
        /// </summary>
        private void addFamilyId(ref BlockStatus status, BaseStatus source)
        {
            object familyId;
            if (source.Registry.TryGetValue("DeviceFamilyId", out familyId))
            {
                status.Registry.Add("DeviceFamilyId", familyId);
            }
        }

        /// <summary>
        /// Decodes a crossover block. As with the FIR, a missing or non-byte[] buffer leaves only
        /// the family ID.
        /// </summary>
        private BlockStatus GetXOverFilter(BaseStatus source, int filterID)
        {
            var fir = new BlockStatus();
            addFamilyId(ref fir, source);

            object blocks;
            if (source.Registry.TryGetValue(string.Format("id{0}_buf", filterID), out blocks))
            {
                var blockData = blocks as byte[];
                if (blockData != null)
                    using (var buffer = new SerializationReader(blockData))
                    {
                        double frequency, mute;
                        bool enable;
                        CrossoverFilterAlignment alignmentFilter;

                        var version = buffer.ReadByte();
                        // Version 1 reads alignment, frequency, the second double, then enable.
                        // Every other version reads enable, frequency, alignment as Int16, then
                        // the second double.
                        switch (version)
                        {
                            case 0x01:
                                alignmentFilter = (CrossoverFilterAlignment)buffer.ReadInt16();
                                frequency = buffer.ReadDouble();
                                mute = buffer.ReadDouble();
                                enable = buffer.ReadBoolean();
                                break;
                            default:
                                enable = buffer.ReadBoolean();
                                frequency = buffer.ReadDouble();
                                alignmentFilter = (CrossoverFilterAlignment)buffer.ReadInt16();
                                mute = buffer.ReadDouble();
                                break;
                        }

                        // A hybrid-FIR alignment throws. Nothing here catches it, so the whole
                        // output-equalizer conversion fails rather than returning a partial
                        // status.
                        if (alignmentFilter == CrossoverFilterAlignment.AudioToolboxFIRHybridType)
                            throw new HybridFirMissingException();

                        fir.Registry.Add("enable", enable);
                        fir.Registry.Add("frequency", frequency);
                        fir.Registry.Add("alignment", alignmentFilter);
                        // The second double, held in the variable named mute, is stored under the
                        // "slope" key.
                        fir.Registry.Add("slope", mute);
                    }
            }

            return fir;
        }

        /// <summary>
        /// Decodes a parametric band the same way, keyed by slot. A missing or non-byte[] buffer
        /// gives a block with only the family ID.
        /// </summary>
        private BlockStatus GetParametricFilter(BaseStatus source, int filterID)
        {
            var filter = new BlockStatus();
            addFamilyId(ref filter, source);

            object blocks;

            if (source.Registry.TryGetValue(string.Format("id{0}_buf", filterID), out blocks))
            {
                var blockData = blocks as byte[];
                if (blockData != null)
                {
                    using (var buffer = new SerializationReader(blockData))
                    {
                        double frequency;
                        double gain;
                        double Q;
                        double slope;
                        ParametricFilterType type;
                        bool enable;

                        var version = buffer.ReadByte();
                        // There are three layouts. Version 2 puts type as Int16 first and enable
                        // last. Version 1 puts enable first and type as Int16 last. Any other
                        // version reads the type as a name string, and Enum.Parse throws if that
                        // name is not a ParametricFilterType member.
                        switch (version)
                        {
                            case 0x02:
                                type = (ParametricFilterType)buffer.ReadInt16();
                                frequency = buffer.ReadDouble();
                                gain = buffer.ReadDouble();
                                Q = buffer.ReadDouble();
                                slope = buffer.ReadDouble();
                                enable = buffer.ReadBoolean();
                                break;

                            case 0x01:
                                enable = buffer.ReadBoolean();
                                frequency = buffer.ReadDouble();
                                gain = buffer.ReadDouble();
                                Q = buffer.ReadDouble();
                                slope = buffer.ReadDouble();
                                type = (ParametricFilterType)buffer.ReadInt16();
                                break;

                            default :
                                enable = buffer.ReadBoolean();
                                frequency = buffer.ReadDouble();
                                gain = buffer.ReadDouble();
                                Q = buffer.ReadDouble();
                                slope = buffer.ReadDouble();
                                type = (ParametricFilterType)Enum.Parse(typeof(ParametricFilterType), buffer.ReadString());                                
                                break;
                        }

                        // The keys are the same for every version; "q" holds the quality factor
                        // read as Q.
                        filter.Registry.Add("enable", enable);
                        filter.Registry.Add("frequency", frequency);
                        filter.Registry.Add("type", type);
                        filter.Registry.Add("gain", gain);
                        filter.Registry.Add("q", Q);
                        filter.Registry.Add("slope", slope);
                    }
                }
            }
            return filter;
        }
    }
}
