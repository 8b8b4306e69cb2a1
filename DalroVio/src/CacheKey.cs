namespace DalroVio;

/// <summary>
/// Key made of the parameters that determine a computed result (a filter's type, frequency, gain,
/// Q, slope...): two keys are equal when they hold equal parts in the same order, so equal settings
/// find the same cache entry.
/// </summary>
public sealed class CacheKey : IEquatable<CacheKey>
{
    private readonly object[] m_parts;
    private readonly int m_hashCode;

    public CacheKey(params object[] parts)
    {
        m_parts = parts ?? Array.Empty<object>();
        var hash = new HashCode();
        foreach (var part in m_parts)
        {
            hash.Add(part);
        }
        m_hashCode = hash.ToHashCode();
    }

    public bool Equals(CacheKey other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;
        return m_hashCode == other.m_hashCode && m_parts.SequenceEqual(other.m_parts);
    }

    public override bool Equals(object obj) => Equals(obj as CacheKey);

    public override int GetHashCode() => m_hashCode;

    public override string ToString() => string.Join("|", m_parts);
}
