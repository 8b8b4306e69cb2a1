using System;
using System.Linq;

namespace DalroVio.Audio.Common.Equalizers
{
    /// <summary>
    /// Key made of the settings that determine a filter's coefficients: two keys are equal when
    /// all their values are equal, in order.
    /// </summary>
    public sealed class CacheKey : IEquatable<CacheKey>
    {
        #region Fields

        private readonly object[] m_values;
        private readonly int m_hashCode;

        #endregion Fields

        #region Constructors

        public CacheKey(params object[] values)
        {
            m_values = values ?? Array.Empty<object>();
            var hash = new HashCode();
            foreach (var value in m_values)
                hash.Add(value);
            m_hashCode = hash.ToHashCode();
        }

        #endregion Constructors

        #region Methods

        public bool Equals(CacheKey other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return m_hashCode == other.m_hashCode && m_values.SequenceEqual(other.m_values);
        }

        public override bool Equals(object obj) => Equals(obj as CacheKey);

        public override int GetHashCode() => m_hashCode;

        public override string ToString() => string.Join("|", m_values);

        #endregion Methods
    }
}
