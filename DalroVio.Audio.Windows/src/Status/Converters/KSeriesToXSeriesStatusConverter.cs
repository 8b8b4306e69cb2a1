/*
 * Converts audio status entries from an older flat registry layout into a layered layout with
 * lower-case keys. Convert dispatches on the status Id. Output equalizer entries become a single
 * layer of nineteen filter slots, and input equalizer layer entries become one layer holding one
 * filter per listed filter id. Each filter helper first looks for a nested BaseStatus under
 * "id{n}". Failing that, it reads a serialized byte buffer under "id{n}_buf", whose leading byte
 * selects the field order. Entries that already hold BaseStatus values are returned unchanged, and
 * one shared instance is exposed through Istance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.FastSerialization;


namespace DalroVio.Audio.Windows.Status.Converters
{

    public class KSeriesToXSeriesStatusConverter : BaseComponentContainerStatusConverter
    {

        private static KSeriesToXSeriesStatusConverter m_istance;

        /// <summary>
        /// The instance is created on the first access to Istance; the protected constructor still
        /// allows subclasses.
        /// </summary>
        public static KSeriesToXSeriesStatusConverter Istance
        {
            get { return m_istance ?? (m_istance = new KSeriesToXSeriesStatusConverter()); }
        }

        protected KSeriesToXSeriesStatusConverter()
        {
        }

        /// <summary>
        /// The family id is copied only when the source has one, so the target is left without the
        /// key otherwise.
        /// </summary>
        protected void addFamilyId(ref BaseStatus status, BaseStatus source)
        {
            object res;

            if (source.Registry.TryGetValue("DeviceFamilyId", out res))
                status.Registry.Add("DeviceFamilyId", res);
        }

        protected void convertInputEq(ref BaseStatus status, AudioSystemStatusEntity entry)
        {
            // Exactly one character after the "Layer" prefix is kept, so an Id of
            // "Layer2InputEqualizer" becomes "layers.2".
            status.Id = "layers." + (entry.Status.Id.Skip("Layer".Length).FirstOrDefault().ToString());
            status.Registry.Add("DeviceFamilyId", entry.Status.Registry["DeviceFamilyId"]);
            // Source keys are read without checking, and each is renamed to its lower-case form in
            // the new layout.
            status.Registry.Add("mode", entry.Status.Registry["Mode"]);

            // Filters lists the filter ids. Each id n is read from "id"+n and stored as
            // "filters.n", so Filters {3, 7} produces filters.3 and filters.7.
            foreach (var filterId in ((uint[])entry.Status.Registry["Filters"]))
            {
                var value = entry.Status.Registry["id" + filterId];
                var id = string.Format("filters.{0}", filterId);

                status.Registry.Add(id, getInputEqFilter(id, value));
            }
        }

        protected void convertOutputEq(ref BaseStatus status, AudioSystemStatusEntity entry)
        {
            status.Id = entry.Status.Id;
            status.Registry.Add("DeviceFamilyId", entry.Status.Registry["DeviceFamilyId"]);
            // The output equalizer gain, delay and phase-reverse values are carried over as gain,
            // delay and polarity.
            status.Registry.Add("gain", entry.Status.Registry["OutputEqualizer_Outputequalizergain"]);
            status.Registry.Add("delay", entry.Status.Registry["OutputEqualizer_Outputequalizerdelay"]);
            status.Registry.Add("polarity", entry.Status.Registry["OutputEqualizer_Phasereverse"]);

            // "layers.0" is always added, and it stays empty when the entry has no children.
            var layer = new BaseStatus();

            if (entry.ChildrenStatus != null && entry.ChildrenStatus.Count > 0)
            {
                // All slots come from the first child. Slot 0 is the custom FIR, slot 1 is a
                // crossover, slots 2 to 17 are parametric filters and slot 18 is a second
                // crossover.
                layer.Registry.Add("filters." + 0, getCustomFir(entry.ChildrenStatus[0], 0));
                layer.Registry.Add("filters." + 1, getXOverFilter(entry.ChildrenStatus[0], 1));


                // Loop index i from 0 to 15 maps to filter ids 2 to 17.
                for (var i = 0; i < 16; i++)
                    layer.Registry.Add(string.Format("filters.{0}", i + 2), getParametricFilter(entry.ChildrenStatus[0], i + 2));

                layer.Registry.Add("filters." + 18, getXOverFilter(entry.ChildrenStatus[0], 18));
            }

            status.Registry.Add("layers." + 0, layer);
        }

        /// <summary>
        /// The structured "id{n}" entry takes priority over the byte buffer. When neither exists,
        /// or the buffer entry is not a byte[], only the family id is returned.
        /// </summary>
        protected BaseStatus getCustomFir(BaseStatus source, int filterID)
        {
            object res;
            var status = new BaseStatus();

            addFamilyId(ref status, source);

            BaseStatus firStatus;

            if (source.Registry.TryGetValue($"id{filterID}", out firStatus))
            {
                status.Registry.Add("enable", firStatus.Registry["Enable"]);
                // The registry value is unboxed as uint before the enum cast, so a boxed value of
                // any other type throws InvalidCastException.
                status.Registry.Add("samplingrate", (SamplingRate)(uint)firStatus.Registry["SampleRate"]);

                var firTaps = (double[])firStatus.Registry["Taps"];

                // This path stores a double[], while the buffer path below stores a List<double>.
                status.Registry.Add("taps", firTaps);
                status.Registry.Add("tapsnumber", firTaps.Length);

                return status;
            }

            if (!source.Registry.TryGetValue($"id{filterID}_buf", out res))
                return status;

            if (!(res is byte[] buffer))
                return status;

            var version = 0;
            double[] taps = null;

            using (var reader = new SerializationReader(buffer))
            {
                // The leading byte selects the buffer layout.
                var ver = reader.ReadByte();
                switch (ver)
                {
                    case 0:
                        // Layout 0 holds the enable flag, an Int32 count and that many doubles;
                        // its sampling rate is always At48kHz. The array is trimmed to the count
                        // read, so a count of 3 leaves three taps.
                        taps = new double[384];
                        status.Registry.Add("enable", reader.ReadBoolean());
                        status.Registry.Add("samplingrate", SamplingRate.At48kHz);

                        var count = reader.ReadInt32();

                        for (var i = 0; i < count; i++)
                            taps[i] = reader.ReadDouble();

                        // For version 0, "taps" and "tapsnumber" carry only the taps that were read.
                        Array.Resize(ref taps, count);
                        // Here "version" holds the tap count, not the layout byte, and it becomes
                        // "tapsnumber".
                        version = count;
                        break;

                    case 1:
                        // Layout 1 holds the enable flag, the sampling rate as a UInt32, an Int32
                        // count and then the taps.
                        status.Registry.Add("enable", reader.ReadBoolean());
                        status.Registry.Add("samplingrate", (SamplingRate)(Int32)reader.ReadUInt32());

                        version = reader.ReadInt32();

                        taps = new double[version];

                        for (var i = 0; i < version; i++)
                            taps[i] = reader.ReadDouble();

                        break;
                }
            }

            var taps1 = new List<double>();

            taps1.AddRange(taps);

            status.Registry.Add("taps", taps1);
            status.Registry.Add("tapsnumber", version);

            return status;
        }

        /// <summary>
        /// Accepts either a structured BaseStatus or a byte buffer. Any other value yields a status
        /// that carries only its Id, such as "filters.3". Unlike the other filter helpers, this one
        /// adds no family id.
        /// </summary>
        protected BaseStatus getInputEqFilter(string filterBlockId, object filterStatus)
        {
            var status = new BaseStatus { Id = filterBlockId };
            var baseStatus = filterStatus as BaseStatus;

            if (baseStatus != null)
            {
                status.Registry.Add("enable", baseStatus.Registry["Enable"]);
                status.Registry.Add("type", baseStatus.Registry["Type"]);
                status.Registry.Add("frequencya", baseStatus.Registry["FrequencyA"]);
                status.Registry.Add("frequencyb", baseStatus.Registry["FrequencyB"]);
                status.Registry.Add("slopea", baseStatus.Registry["SlopeA"]);
                status.Registry.Add("slopeb", baseStatus.Registry["SlopeB"]);
                status.Registry.Add("gaina", baseStatus.Registry["GainA"]);
                status.Registry.Add("gainb", baseStatus.Registry["GainB"]);

                return status;
            }

            if (!(filterStatus is byte[] buffer)) return status;

            using (var reader = new SerializationReader(buffer))
            {
                DualRaisedCosineShelfType filterType;
                double frequencyA, frequencyB, gainA, gainB, slopeA, slopeB;
                bool enable;

                // Layout 1 stores the type first and the enable flag last, and every other value
                // of the leading byte uses the reverse order.
                var firmware = reader.ReadByte();

                if (firmware == 1)
                {
                    filterType = (DualRaisedCosineShelfType)(Int32)reader.ReadUInt32();
                    frequencyA = reader.ReadDouble();
                    frequencyB = reader.ReadDouble();
                    gainA = reader.ReadDouble();
                    gainB = reader.ReadDouble();
                    slopeA = reader.ReadDouble();
                    slopeB = reader.ReadDouble();
                    enable = reader.ReadBoolean();
                }
                else
                {
                    enable = reader.ReadBoolean();
                    frequencyA = reader.ReadDouble();
                    frequencyB = reader.ReadDouble();
                    gainA = reader.ReadDouble();
                    gainB = reader.ReadDouble();
                    slopeA = reader.ReadDouble();
                    slopeB = reader.ReadDouble();
                    filterType = (DualRaisedCosineShelfType)(Int32)reader.ReadUInt32();
                }

                status.Registry.Add("enable", enable);
                status.Registry.Add("type", filterType);
                status.Registry.Add("frequencya", frequencyA);
                status.Registry.Add("frequencyb", frequencyB);
                status.Registry.Add("slopea", slopeA);
                status.Registry.Add("slopeb", slopeB);
                status.Registry.Add("gaina", gainA);
                status.Registry.Add("gainb", gainB);
            }

            return status;
        }

        /// <summary>
        /// The structured path unboxes exact types: bool, double, and Int16 for Type. A value of
        /// any other boxed type throws InvalidCastException.
        /// </summary>
        protected BaseStatus getParametricFilter(BaseStatus source, int filterID)
        {
            object res;
            var status = new BaseStatus();

            addFamilyId(ref status, source);

            BaseStatus paraStatus;

            if (source.Registry.TryGetValue($"id{filterID}", out paraStatus))
            {
                var enable = (bool)paraStatus.Registry["Enable"];
                var frequency = (double)paraStatus.Registry["Frequency"];
                var gain = (double)paraStatus.Registry["Gain"];
                var q = (double)paraStatus.Registry["Q"];
                var slope = (double)paraStatus.Registry["Slope"];
                var type = (ParametricFilterType)(Int16)paraStatus.Registry["Type"];

                status.Registry.Add("enable", enable);
                status.Registry.Add("frequency", frequency);
                status.Registry.Add("type", type);
                status.Registry.Add("gain", gain);
                status.Registry.Add("q", q);
                status.Registry.Add("slope", slope);

                return status;
            }

            if (!source.Registry.TryGetValue($"id{filterID}_buf", out res))
                return status;

            if (!(res is byte[] buffer))
                return status;

            using (var reader = new SerializationReader(buffer))
            {
                var ver = reader.ReadByte();
                double frequency, gain, q, slope;
                bool enable;
                ParametricFilterType type;

                // Layout 1 starts with the enable flag and layout 2 with the Int16 type. Every
                // other byte value reads the type as a name string, and Enum.Parse throws
                // ArgumentException when the name matches no member.
                switch (ver)
                {
                    case 1:
                        enable = reader.ReadBoolean();
                        frequency = reader.ReadDouble();
                        gain = reader.ReadDouble();
                        q = reader.ReadDouble();
                        slope = reader.ReadDouble();
                        type = (ParametricFilterType)reader.ReadInt16();
                        break;

                    case 2:
                        type = (ParametricFilterType)reader.ReadInt16();
                        frequency = reader.ReadDouble();
                        gain = reader.ReadDouble();
                        q = reader.ReadDouble();
                        slope = reader.ReadDouble();
                        enable = reader.ReadBoolean();
                        break;

                    default:
                        enable = reader.ReadBoolean();
                        frequency = reader.ReadDouble();
                        gain = reader.ReadDouble();
                        q = reader.ReadDouble();
                        slope = reader.ReadDouble();
                        type = (ParametricFilterType)Enum.Parse(typeof(ParametricFilterType), reader.ReadString());
                        break;
                }

                status.Registry.Add("enable", enable);
                status.Registry.Add("frequency", frequency);
                status.Registry.Add("type", type);
                status.Registry.Add("gain", gain);
                status.Registry.Add("q", q);
                status.Registry.Add("slope", slope);
            }

            return status;
        }

        /// <summary>
        /// Lookup follows the same order as the other helpers: structured entry, then byte buffer,
        /// then only the family id.
        /// </summary>
        protected BaseStatus getXOverFilter(BaseStatus source, int filterID)
        {
            object res;
            var status = new BaseStatus();

            addFamilyId(ref status, source);

            BaseStatus xoverStatus;

            if (source.Registry.TryGetValue($"id{filterID}", out xoverStatus))
            {
                var alignment = (CrossoverFilterAlignment)(Int16)xoverStatus.Registry["Alignment"];
                var frequency = (double)xoverStatus.Registry["Frequency"];
                var slope = (double)xoverStatus.Registry["Slope"];
                var enable = (bool)xoverStatus.Registry["Enable"];

                // Hybrid FIR crossovers cannot be carried over, so conversion is aborted
                // with an exception instead of writing a partial filter.
                if (alignment == CrossoverFilterAlignment.HybridFIR)
                    throw new HybridFirMissingException();

                status.Registry.Add("enable", enable);
                status.Registry.Add("frequency", frequency);
                status.Registry.Add("alignment", alignment);
                status.Registry.Add("slope", slope);

                return status;
            }

            if (!source.Registry.TryGetValue($"id{filterID}_buf", out res))
                return status;

            if (!(res is byte[] buffer))
                return status;

            using (var reader = new SerializationReader(buffer))
            {
                CrossoverFilterAlignment align;
                double freq, slp;
                bool enable;

                var ver = reader.ReadByte();

                // Layout 1 stores the alignment first. Every other value stores enable, frequency,
                // alignment and then slope.
                if (ver == 1)
                {
                    align = (CrossoverFilterAlignment)reader.ReadInt16();
                    freq = reader.ReadDouble();
                    slp = reader.ReadDouble();
                    enable = reader.ReadBoolean();
                }
                else
                {
                    enable = reader.ReadBoolean();
                    freq = reader.ReadDouble();
                    align = (CrossoverFilterAlignment)reader.ReadInt16();
                    slp = reader.ReadDouble();
                }

                // The buffer path is checked for a HybridFIR alignment just as the structured path
                // is.
                if (align == CrossoverFilterAlignment.HybridFIR)
                    throw new HybridFirMissingException();

                status.Registry.Add("enable", enable);
                status.Registry.Add("frequency", freq);
                status.Registry.Add("alignment", align);
                status.Registry.Add("slope", slp);
            }

            return status;
        }

        public override BaseStatus Convert(AudioSystemStatusEntity entry)
        {
            // Whether the status registry contains at least one BaseStatus element it means the status is already in UI mode (final Audio new status).
            // In that case we return the entry status directly
            if (entry.Status.Registry.Values.FirstOrDefault(val => val is BaseStatus) != null)
                return entry.Status;

            var status = new BaseStatus();

            // Output equalizer Ids are tested first. An Id needs both the "Layer" prefix and
            // "InputEqualizer" to be treated as an input layer.
            if (entry.Status.Id.StartsWith("OutputEqualizer"))
            {
                convertOutputEq(ref status, entry);
                return status;
            }

            if (entry.Status.Id.StartsWith("Layer") && entry.Status.Id.Contains("InputEqualizer"))
            {
                convertInputEq(ref status, entry);
                return status;
            }

            // Any other Id yields null, so callers must handle entries that this converter does
            // not recognise.
            return null;
        }
    }

}
