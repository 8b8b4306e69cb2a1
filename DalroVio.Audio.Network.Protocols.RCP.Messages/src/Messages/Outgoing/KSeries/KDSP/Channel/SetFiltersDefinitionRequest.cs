/*
 * Builds a channel-parameter request that selects a filters definition on older firmware. The base
 * class writes the common channel fields, and this class appends the chosen definition as a 16-bit
 * hex value, both on the wire and in the log string.
 */
using System;
using System.IO;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KDSP;
using DalroVio.Extensions;
using FiltersDefinition = DalroVio.Audio.Common.Filters.Enums.FiltersDefinition;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KDSP.Channel;

#region

#endregion

/// <summary>
/// For older firmware only. Selects a channel's filter definition, sent as a 16-bit value.
/// </summary>
[Obsolete("Not available on new firmware versions")]
public sealed class SetFiltersDefinitionRequest : SetChannelParameterRequest
{
    #region Fields

    private readonly FiltersDefinition m_FiltersDefinition;

    #endregion

    #region Properties

    public FiltersDefinition Definition => m_FiltersDefinition;

    #endregion

    #region Constructors

    /// <summary>
    /// The parameter kind is fixed here, so callers choose only the destination, the channel and
    /// the definition value.
    /// </summary>
    public SetFiltersDefinitionRequest(string destinationId, DSPChannelIdentifier channel,
        FiltersDefinition filtersDefinition) : base(destinationId,
        GenericChannelParameter.FiltersDefinition, channel,
        3, 3)
    {
        m_FiltersDefinition = filtersDefinition;
    }

    #endregion

    #region Protected methods

    protected override void EncodePayload(Stream stream)
    {
        // The base payload must be written first because the device reads the definition after the
        // channel fields.
        base.EncodePayload(stream);
        // The enum cast to short decides the field width of four hex digits.
        stream.WriteAsHexASCII((short)m_FiltersDefinition);
    }

    protected override string GetPayloadString()
    {
        // Uses the same short cast as EncodePayload, so the logged value matches the encoded one.
        return base.GetPayloadString() + ((short)m_FiltersDefinition).ToHexString();
    }

    #endregion
}
