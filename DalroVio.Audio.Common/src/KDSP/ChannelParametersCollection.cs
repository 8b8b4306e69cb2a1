/*
 * Converts one amplifier channel's DSP settings to and from a binary block: group type, version,
 * limiter flags, delay, nested limiter blocks, gain, damping, two crossover filters, 16 parametric
 * filters and, from version 27, a lock block and gain-trim limits. The Version value chosen at
 * construction, or read by Decode, decides which fields appear, and Encode mirrors Decode branch
 * for branch, so both must change together. Nested collections decode from the shared buffer, each
 * receiving the bytes still left, and the caller's offset advances by what each one consumed.
 * Physical units are kept as doubles and scaled to integers on the wire.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.KDSP
{
    public class ChannelParametersCollection : ParametersCollection
    {
        #region FIELDS
        /// <summary>
        /// Gain and trim are stored in tenths of a dB: -3.5 dB goes out as -35, and a raw -35
        /// decodes back to -3.5.
        /// </summary>
        private const double FROM_DB_EQ_GAIN_CONVERSION_FACTOR = 10.0;
        private const double TO_DB_EQ_GAIN_CONVERSION_FACTOR = 0.1;
        /// <summary>
        /// Delay is carried in microseconds in an unsigned 16-bit field: 0.0025 s is written as
        /// 2500, so the field can hold only 0 to 0.065535 s.
        /// </summary>
        private const double FROM_SECONDS_EQ_DELAY_CONVERSION_FACTOR = 1000000.0;
        private const double TO_SECONDS_EQ_DELAY_CONVERSION_FACTOR = 0.000001;
        /// <summary>
        /// The auxiliary delay uses milliseconds instead: a raw 40 decodes to 0.04 s.
        /// </summary>
        private const double FROM_SECONDS_AUX_DELAY_CONVERSION_FACTOR = 1000.0;
        private const double TO_SECONDS_AUX_DELAY_CONVERSION_FACTOR = 0.001;
        private const double FROM_DB_GAIN_TRIM_CONVERSION_FACTOR = 10.0;
        private const double TO_DB_GAIN_TRIM_CONVERSION_FACTOR = 0.1;
        /// <summary>
        /// Damping factor is carried in tenths: a raw 25 decodes to 2.5.
        /// </summary>
        private const double FROM_OHM_DAMPING_FACTOR_CONVERSION_FACTOR = 10.0;
        private const double TO_OHM_DAMPING_FACTOR_CONVERSION_FACTOR = 0.1;

        /// <summary>
        /// The filter limits set the array sizes created in the constructor and so the number of
        /// filter blocks that Decode and Encode walk.
        /// </summary>
        public const int MAX_CUSTOM_FIR_FILTERS = 1;
        public const int MAX_CROSSOVER_FILTERS = 2;
        public const int MAX_PARAMETRIC_FILTERS = 16;

        /// <summary>
        /// Layout versions: 25 and 26 carry the GEq bypass, preset protection, auxiliary delay and
        /// filters definition fields; 27 drops them and adds a packed power-limiter byte, the lock
        /// block and gain-trim limits.
        /// </summary>
        private const ushort BASE_VERSION = 25;
        private const ushort PRE_LOCKING_VERSION = 26;
        private const ushort LOCKING_VERSION = 27;

        private readonly CrossoverFilterParametersCollection[] m_CrossoverFilters;

        private readonly ParametricFilterParametersCollection[] m_ParametricFilters;
        #endregion

        #region PROPERTIES
        public ParametersGroupType GroupType { get; private set; }

        public ushort Version { get; private set; }

        public bool IsPhaseReversed { get; set; }

        public bool IsPeakLimiterEnabled { get; set; }

        public bool IsPowerLimiterEnabled { get; set; }

        public PowerLimiterMode PowerLimiterMode { get; set; }

        public bool IsGEqBypassed { get; set; }

        public PresetProtection PresetProtection { get; set; }

        public double Delay { get; set; }

        public PeakLimiterParametersCollection PeakLimiter { get; private set; }

        public double AuxDelay { get; set; }

        public PowerLimiterParametersCollection PowerLimiter { get; private set; }

        public double Gain { get; set; }

        public double DampingFactor { get; set; }

        public DampingMode DampingMode { get; set; }

        public FiltersDefinition FiltersDefinition { get; set; }

        public ReadOnlyCollection<CrossoverFilterParametersCollection> CrossoverFilters => m_CrossoverFilters.AsReadOnly();

        public ReadOnlyCollection<ParametricFilterParametersCollection> ParametricFilters => m_ParametricFilters.AsReadOnly();

        public ChannelLockingParametersCollection Locking { get; private set; }

        public double MinGainTrim { get; set; }

        public double MaxGainTrim { get; set; }

        public bool IsPowerLimiterSoftKneeEnabled { get; set; }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// With no version given, the instance starts at 25, the oldest layout Decode fills.
        /// </summary>
        public ChannelParametersCollection() : this(BASE_VERSION)
        {
        }

        /// <summary>
        /// Every nested collection and filter slot is created here, so Decode and Encode can call
        /// into them without null checks; Decode later replaces Version with the value read from
        /// the buffer.
        /// </summary>
        public ChannelParametersCollection(ushort version)
        {
            GroupType = ParametersGroupType.Channel;
            FiltersDefinition = FiltersDefinition.Garsalin;

            PeakLimiter = new PeakLimiterParametersCollection();
            PowerLimiter = new PowerLimiterParametersCollection();

            m_CrossoverFilters = new CrossoverFilterParametersCollection[MAX_CROSSOVER_FILTERS];
            m_ParametricFilters = new ParametricFilterParametersCollection[MAX_PARAMETRIC_FILTERS];

            Version = version;
            for (int i = 0; i < m_CrossoverFilters.Length; i++)
                m_CrossoverFilters[i] = new CrossoverFilterParametersCollection();

            for (int i = 0; i < m_ParametricFilters.Length; i++)
                m_ParametricFilters[i] = new ParametricFilterParametersCollection();

            Locking = new ChannelLockingParametersCollection();
        }
        #endregion
        #region METHODS
        /// <summary>
        /// Reads fields in wire order from buffer starting at offset and returns the number of
        /// bytes used through decodedCount; count is how many bytes remain from offset.
        /// </summary>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            decodedCount = 0;
            // Only the 4-byte header is length-checked here; each nested Decode gets the remaining
            // count as its own limit.
            if (count >= 4)
            {
                int startIndex = offset;

                offset += Utilities.ReadBinary(buffer, offset, out ushort groupType);
                GroupType = (ParametersGroupType)groupType;
                // For a different group, decodedCount is 2, so a caller can tell that only the
                // group type was read before false was returned.
                if (GroupType != ParametersGroupType.Channel)
                {
                    decodedCount = offset - startIndex;
                    return false;
                }

                offset += Utilities.ReadBinary(buffer, offset, out ushort version);
                Version = version;
                // For a version below 25, nothing past the header is read, yet true is returned
                // with decodedCount 4.
                if (Version >= BASE_VERSION)
                {
                    IsPhaseReversed = buffer[offset++].ToBoolean();
                    IsPeakLimiterEnabled = buffer[offset++].ToBoolean();
                    IsPowerLimiterEnabled = buffer[offset++].ToBoolean();
                    // Versions 25 and 26 store two shorts here; version 27 packs the power-limiter
                    // mode into the low bits and the soft-knee flag into bit 4 of a single byte.
                    if (Version <= PRE_LOCKING_VERSION)
                    {
                        offset += Utilities.ReadBinary(buffer, offset, out short isGEqBypassed);
                        IsGEqBypassed = isGEqBypassed.ToBoolean();

                        offset += Utilities.ReadBinary(buffer, offset, out short presetProtection);
                        PresetProtection = (PresetProtection)presetProtection;
                    }
                    else if (Version >= LOCKING_VERSION)
                    {
                        // Reading the lower four bits as the mode; for example, a byte 0x12 gives
                        // mode 2 with soft knee set.
                        PowerLimiterMode = (PowerLimiterMode)Utilities.GetBitFlag(buffer[offset], 0, 4);
                        IsPowerLimiterSoftKneeEnabled = Utilities.GetBitFlag(buffer[offset], 4);
                        offset++;
                    }

                    offset += Utilities.ReadBinary(buffer, offset, out ushort delay);
                    Delay = delay * TO_SECONDS_EQ_DELAY_CONVERSION_FACTOR;

                    // The remaining length passed in is count minus what was already consumed; the
                    // nested block reports how far to advance.
                    PeakLimiter.Decode(buffer, offset, count - (offset - startIndex), out int localOffset);
                    offset += localOffset;

                    // The auxiliary delay appears only in versions 25 and 26, between the two
                    // limiter blocks.
                    if (Version <= PRE_LOCKING_VERSION)
                    {
                        offset += Utilities.ReadBinary(buffer, offset, out short auxDelay);
                        AuxDelay = auxDelay * TO_SECONDS_AUX_DELAY_CONVERSION_FACTOR;
                    }

                    PowerLimiter.Decode(buffer, offset, count - (offset - startIndex), out localOffset);
                    offset += localOffset;

                    offset += Utilities.ReadBinary(buffer, offset, out short gain);
                    Gain = gain * TO_DB_EQ_GAIN_CONVERSION_FACTOR;

                    // The damping factor and damping mode follow the gain in each version.
                    offset += Utilities.ReadBinary(buffer, offset, out short dampingFactor);
                    DampingFactor = dampingFactor * TO_OHM_DAMPING_FACTOR_CONVERSION_FACTOR;

                    offset += Utilities.ReadBinary(buffer, offset, out short dampingMode);
                    DampingMode = (DampingMode)dampingMode;

                    if (Version <= PRE_LOCKING_VERSION)
                    {
                        offset += Utilities.ReadBinary(buffer, offset, out short filtersDefinition);
                        FiltersDefinition = (FiltersDefinition)filtersDefinition;
                    }

                    // Two crossover blocks and then 16 parametric blocks are read back to back, in
                    // array order; Encode writes them in the same order.
                    foreach (var crossoverFilter in m_CrossoverFilters)
                    {
                        crossoverFilter.Decode(buffer, offset, count - (offset - startIndex), out localOffset);
                        offset += localOffset;
                    }

                    foreach (var parametricFilter in m_ParametricFilters)
                    {
                        parametricFilter.Decode(buffer, offset, count - (offset - startIndex), out localOffset);
                        offset += localOffset;
                    }

                    // Version 27 appends the lock block and then the minimum and maximum gain
                    // trims, both in tenths of a dB.
                    if (Version >= LOCKING_VERSION)
                    {
                        Locking.Decode(buffer, offset, count - (offset - startIndex), out localOffset);
                        offset += localOffset;

                        offset += Utilities.ReadBinary(buffer, offset, out short minGainTrim);
                        MinGainTrim = minGainTrim * TO_DB_GAIN_TRIM_CONVERSION_FACTOR;

                        offset += Utilities.ReadBinary(buffer, offset, out short maxGainTrim);
                        MaxGainTrim = maxGainTrim * TO_DB_GAIN_TRIM_CONVERSION_FACTOR;
                    }
                    else if (Version >= PRE_LOCKING_VERSION)
                    {
                        // Version 26 has a fixed tail of 11 bytes (7 bytes plus two shorts) that
                        // is skipped without being read; Encode writes 7 zero bytes and two
                        // constant shorts in its place.
                        offset += 7 + 2 + 2;
                    }
                }

                // When more bytes were used than count allowed, an exception is thrown rather than
                // returning a length past the caller's data.
                decodedCount = offset - startIndex;
                if ((decodedCount >= count) && (decodedCount > count))
                {
                    throw new ArgumentOutOfRangeException(nameof(decodedCount), "Too many bytes have been parsed [check "
                        +
                        GetType()?.ToString()
                        +
                        ".Decode(...)]");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the same layout Decode reads, selected by Version, so a block produced here
        /// decodes to the same field set.
        /// </summary>
        public override void Encode(Stream stream)
        {
            stream.Write((ushort)GroupType);
            stream.Write(Version);
            stream.WriteByte(IsPhaseReversed.ToByte());
            stream.WriteByte(IsPeakLimiterEnabled.ToByte());
            stream.Write(IsPowerLimiterEnabled.ToByte());

            // Versions 26 and below write the GEq bypass and preset protection as shorts; higher
            // versions write one byte holding the power-limiter mode and the soft-knee flag at bit
            // 4.
            if (Version <= PRE_LOCKING_VERSION)
            {
                stream.Write(IsGEqBypassed.ToInt16());
                stream.Write((short)PresetProtection);
            }
            else
            {
                byte powerLimiterBitFlags = Utilities.SetBitFlag((byte)0, 0, 2, (byte)PowerLimiterMode);
                powerLimiterBitFlags = Utilities.SetBitFlag(powerLimiterBitFlags, 4, IsPowerLimiterSoftKneeEnabled);
                stream.Write(powerLimiterBitFlags);
            }

            // Casting truncates toward zero after scaling: 0.0025 s gives 2500 µs.
            stream.Write((ushort)(Delay * FROM_SECONDS_EQ_DELAY_CONVERSION_FACTOR));
            PeakLimiter.Encode(stream);

            // The auxiliary delay is written only in versions 25 and 26, between the limiter
            // blocks, where Decode expects it.
            if (Version <= PRE_LOCKING_VERSION)
            {
                stream.Write((ushort)(AuxDelay * FROM_SECONDS_AUX_DELAY_CONVERSION_FACTOR));
            }

            PowerLimiter.Encode(stream);
            stream.Write((short)(Gain * FROM_DB_EQ_GAIN_CONVERSION_FACTOR));
            stream.Write((short)(DampingFactor * FROM_OHM_DAMPING_FACTOR_CONVERSION_FACTOR));
            stream.Write((short)DampingMode);

            // The filters definition is written only in versions 25 and 26; later versions omit
            // it, and Decode then keeps the value already held.
            if (Version <= PRE_LOCKING_VERSION)
            {
                stream.Write((short)FiltersDefinition);
            }

            foreach (var crossoverFilter in m_CrossoverFilters)
                crossoverFilter.Encode(stream);

            foreach (var parametricFilter in m_ParametricFilters)
                parametricFilter.Encode(stream);

            // Version 27 writes the lock block bytes followed by the two trims scaled to tenths of
            // a dB.
            if (Version >= LOCKING_VERSION)
            {
                byte[] lockingBuffer = Locking.Encode();
                stream.Write(lockingBuffer, 0, lockingBuffer.Length);

                stream.Write((short)(MinGainTrim * FROM_DB_GAIN_TRIM_CONVERSION_FACTOR));
                stream.Write((short)(MaxGainTrim * FROM_DB_GAIN_TRIM_CONVERSION_FACTOR));
            }
            else if (Version >= PRE_LOCKING_VERSION)
            {
                // This fills the 11-byte version 26 tail that Decode skips: 7 zero bytes followed
                // by two fixed short values.
                stream.Write(new byte[7], 0, 7);
                stream.Write((short)(-1000));
                stream.Write((short)(+200));
            }
        }

        /// <summary>
        /// The CRC is taken over the encoded bytes, so it changes whenever any encoded field or the
        /// field order changes.
        /// </summary>
        public ushort GetCRC() => CRC16.Compute(0x00, Encode());
        #endregion
    }
}
