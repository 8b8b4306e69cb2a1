/*
 * Holds one channel's limiter set: eight GenericLimiter slots plus Tag and Version. The default
 * constructor fills every slot. The copy constructor builds a new GenericLimiter for each slot
 * through its Clone, which copies that limiter's six value-type fields. ToString joins a labelled
 * block per slot under a header.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    /// <summary>
    /// Limiter set for a channel, made up of eight GenericLimiter instances, each deep-copied on
    /// clone.
    /// </summary>
    [System.Serializable]
    public class LimiterParameters : ICloneable<LimiterParameters>, System.ICloneable
    {
        public GenericLimiter ClipLimiter { get; set; }
        public GenericLimiter CurrentClamp { get; set; }
        public GenericLimiter CurrentLimiter { get; set; }
        public GenericLimiter PowerLimiter { get; set; }
        public GenericLimiter SpareLimiter1 { get; set; }
        public GenericLimiter SpareLimiter2 { get; set; }
        public GenericLimiter SpareLimiter3 { get; set; }
        public ushort Tag { get; set; }
        public GenericLimiter ThermalLimiter { get; set; }
        public ushort Version { get; set; }

        /// <summary>
        /// Throws if any limiter in other is null.
        /// </summary>
        public LimiterParameters(LimiterParameters other)
        {
            // Both are ushort values, so plain assignment gives an independent copy.
            Tag = other.Tag;
            Version = other.Version;

            // Each slot gets its own new GenericLimiter, so editing a limiter in the clone leaves
            // the matching limiter in other unchanged.
            CurrentLimiter = other.CurrentLimiter.Clone();
            PowerLimiter = other.PowerLimiter.Clone();
            CurrentClamp = other.CurrentClamp.Clone();
            ClipLimiter = other.ClipLimiter.Clone();
            ThermalLimiter = other.ThermalLimiter.Clone();
            SpareLimiter1 = other.SpareLimiter1.Clone();
            SpareLimiter2 = other.SpareLimiter2.Clone();
            SpareLimiter3 = other.SpareLimiter3.Clone();
        }

        /// <summary>
        /// Creates all eight limiters, so Clone works on a default instance.
        /// </summary>
        public LimiterParameters()
        {
            CurrentLimiter = new GenericLimiter();
            PowerLimiter = new GenericLimiter();
            CurrentClamp = new GenericLimiter();
            ClipLimiter = new GenericLimiter();
            ThermalLimiter = new GenericLimiter();
            SpareLimiter1 = new GenericLimiter();
            SpareLimiter2 = new GenericLimiter();
            SpareLimiter3 = new GenericLimiter();
        }

        /// <summary>
        /// The null-conditional calls print an empty value for a missing limiter instead of
        /// throwing.
        /// </summary>
        public override string ToString()
        {
            // Labels have no line break after them, so each limiter's "[GenericLimiter]" header
            // sits on the label's line. GenericLimiter.ToString ends with CRLF, so the next label
            // starts a fresh line, and a null slot leaves its label running straight into the next
            // one.
            return
                "[LimiterParameters]\r\n" +
                "Tag: " + Tag.ToString("X4") + "\r\n" +
                "Version: " + Version.ToString("X4") + "\r\n" +
                "CurrentLimiter: " + CurrentLimiter?.ToString() +
                "PowerLimiter: " + PowerLimiter?.ToString() +
                "CurrentClamp: " + CurrentClamp?.ToString() +
                "ClipLimiter: " + ClipLimiter?.ToString() +
                "ThermalLimiter: " + ThermalLimiter?.ToString() +
                "SpareLimiter1: " + SpareLimiter1?.ToString() +
                "SpareLimiter2: " + SpareLimiter2?.ToString() +
                "SpareLimiter3: " + SpareLimiter3?.ToString();
        }

        /// <summary>
        /// Routes the non-generic interface through the typed Clone, so both give the same deep
        /// copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Delegates to the copy constructor, which clones all eight slots.
        /// </summary>
        public LimiterParameters Clone()
        {
            return new LimiterParameters(this);
        }
    }
}
