using System;
using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to retrieve the lock status of the KLDefault preset system.
/// </summary>
public sealed class GetLockStatusSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <inheritdoc/>
    public override TimeSpan Timeout => TimeSpan.FromSeconds(1);

    /// <summary>
    /// Initializes a new instance of the <see cref="GetLockStatusSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    public GetLockStatusSubcommandRequest(string destinationId) :
        base(destinationId, (byte)KFRONTSubCommandIDs.GetKLDefaultLockStatus, (int)RCRequestPriorities.HIGH, 3)
    {
    }
}
