using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace DalroVio.Xml.Serialization;

/// <summary>
/// Keeps one <see cref="XmlSerializer" /> per type, so the costly serializer generation runs once
/// per type and process.
/// </summary>
public class XmlSerializerCache
{
    private readonly ConcurrentDictionary<Type, XmlSerializer> m_serializers = new();

    /// <summary>
    /// Gets the process-wide cache.
    /// </summary>
    public static XmlSerializerCache Default { get; } = new();

    /// <summary>
    /// Returns the serializer for <paramref name="type" />, creating it on first request.
    /// </summary>
    public XmlSerializer GetSerializer(Type type)
    {
        if (type == null) throw new ArgumentNullException(nameof(type));

        return m_serializers.GetOrAdd(type, t => new XmlSerializer(t));
    }
}
