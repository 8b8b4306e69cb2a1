using DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to retrieve the lock status of the preset system.
/// </summary>
/// <remarks>
/// This operation is deprecated. Use <see cref="GetLockStatusSubcommandRequest"/> instead.
/// </remarks>
public sealed class GetPresetLockingSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GetPresetLockingSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    public GetPresetLockingSubcommandRequest(string destinationId) :
        base(destinationId, (byte)KFRONTSubCommandIDs.GetPresetSystemLocking, (int)RCRequestPriorities.HIGH, 3)
    {
    }
}
