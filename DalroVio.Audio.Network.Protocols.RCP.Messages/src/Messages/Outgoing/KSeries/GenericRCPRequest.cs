using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using DalroVio.Audio.Common;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Used to send a number of parameters to an amplifier.
/// </summary>
public sealed class GenericRCPRequest : RCRequestMessage
{
    private static int m_TagCounter = -1;
    private static readonly object m_SyncRoot = new object();

    private readonly List<BaseRCPParametersCollection> m_Collections;
    private readonly int m_Tag;

    /// <summary>
    /// Gets the collection of parameters that are to be sent.
    /// </summary>
    public ReadOnlyCollection<BaseRCPParametersCollection> Collections => m_Collections.AsReadOnly();

    /// <inheritdoc />
    public override TimeSpan Timeout => TimeSpan.FromSeconds(1);

    /// <inheritdoc />
    public override string ReferenceId => base.ReferenceId + m_Tag;

    /// <summary>
    /// Gets a value indicating whether the message should be sent to the straight output or the device's firmware update channel. Use
    /// <see langword="false"/> for commands accepted on the command channel and <see langword="true"/> for commands accepted on the debug channel.
    /// </summary>
    public bool IsDebug => m_Tag == int.MaxValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="GenericRCPRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="collection">The list of parameters to be sent.</param>
    public GenericRCPRequest(string destinationId, params BaseRCPParametersCollection[] collection) : this(null, destinationId, collection)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GenericRCPRequest"/> class.
    /// </summary>
    /// <param name="tag">The unique ID of this request. If left <see langword="null"/>, a new ID
    /// is computed automatically.</param>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="collection">The list of parameters to be sent.</param>
    public GenericRCPRequest(int? tag, string destinationId, params BaseRCPParametersCollection[] collection) : base(destinationId, (int)RCRequestCommands.GenericRCPCommand, ComputePriority(collection), 3)
    {
        if (!tag.HasValue)
        {
            // The lock makes the increment, the skip over int.MaxValue and the read one step, so
            // concurrent constructors never get the same tag or the reserved value.
            lock (m_SyncRoot)
            {
                m_TagCounter = m_TagCounter.WraparoundIncrement();
                if (m_TagCounter == int.MaxValue) m_TagCounter = m_TagCounter.WraparoundIncrement(); // debug channel

                m_Tag = m_TagCounter;
            }
        }
        else
        {
            // An explicit tag is used as is and does not advance the shared counter, so it may
            // collide with an automatic one.
            m_Tag = tag.Value;
        }

        m_Collections = [];
        m_Collections.AddRange(collection);
    }

    private static int ComputePriority(IEnumerable<BaseRCPParametersCollection> parameters)
    {
        // Any write collection raises the request to HIGH; reads only, an empty array or null
        // gives NONE.
        if (parameters?.FirstOrDefault(collection => collection is RCPWriteParametersCollection) is null) return (int)RCRequestPriorities.NONE;
        return (int)RCRequestPriorities.HIGH;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // The tag comes first so the reply can be matched to this request; collections follow in
        // the order they were passed.
        stream.Write(m_Tag);

        foreach (var collection in m_Collections) collection.Encode(stream);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        var builder = new StringBuilder(m_Tag.ToHexString());
        // Each collection's ToString is appended after a '|' separator.
        foreach (var collection in m_Collections) builder.Append("|" + collection);
        return base.GetPayloadString() + builder;
    }
}
