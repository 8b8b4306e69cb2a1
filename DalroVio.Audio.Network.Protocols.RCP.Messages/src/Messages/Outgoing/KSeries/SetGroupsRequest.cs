using System.Collections.ObjectModel;
using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Internal;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;

/// <summary>
/// Used to assign this amplifer's to groups to be used in fleet management.
/// </summary>
/// <remarks>
/// This message is obsolete.
/// </remarks>
public sealed class SetGroupsRequest : RCRequestMessage
{
    private readonly byte[] m_Groups;

    /// <summary>
    /// Gets the collection of groups that the device should be assigned to.
    /// </summary>
    public ReadOnlyCollection<byte> Groups => m_Groups.AsReadOnly();

    /// <summary>
    /// Initializes a new instance of the <see cref="SetGroupsRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="groups">The collection of groups that the device should be assigned to.</param>
    public SetGroupsRequest(string destinationId, params byte[] groups) : base(destinationId, (int)RCRequestCommands.SetFleetGroups, (int)RCEntryPriority.HIGH, 3)
    {
        // The caller's array is kept, not copied, so later changes to it alter what is sent.
        m_Groups = groups;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // Null or empty groups send an empty payload rather than throwing.
        if (m_Groups == null || m_Groups.Length <= 0) return;
        foreach (var group in m_Groups)
        {
            stream.WriteAsHexASCII(group);
        }
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        string hexString = "";
        if (m_Groups != null && m_Groups.Length > 0)
        {
            foreach (var group in m_Groups)
            {
                hexString += group.ToHexString();
            }
        }
        return hexString;
    }
}
