using System;
using System.IO;
using DalroVio.Extensions;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to set the lock status of the KLDefault preset system.
/// The request is considered successful if the new lockstate has been correctly applied.
/// </summary>
/// <remarks>The device is considered busy while being locked and, while executing this operation,
/// most of the commands from PC will be ignored.
/// In order to reduce stress on the embedded system, it's recommended not to poll while this operation is being performed.</remarks>
public sealed class SetLockStatusSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <summary>
    /// Gets the new lock state.
    /// </summary>
    public byte LockState { get; private set; }

    /// <summary>
    /// Gets the new size of the locked section.
    /// </summary>
    public byte LockedSectionSize { get; private set; }

    /// <summary>
    /// Gets the new preset system password.
    /// </summary>
    public int NewPassword { get; private set; }

    /// <inheritdoc/>
    public override TimeSpan Timeout => TimeSpan.FromSeconds(1);

    /// <summary>
    /// Initializes a new instance of the <see cref="SetLockStatusSubcommandRequest"/> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="lockState">The new lock state.</param>
    /// <param name="lockedSectionSize">The new size of the locked section.</param>
    /// <param name="newPassword">The new preset system password.</param>
    public SetLockStatusSubcommandRequest(string destinationId, byte lockState, byte lockedSectionSize, int newPassword) :
        base(destinationId, (byte)Rules.KFRONTSubCommandIDs.SetKLDefaultLockStatus, (int)Rules.RCRequestPriorities.HIGH, 3)
    {
        LockState = lockState;
        LockedSectionSize = lockedSectionSize;
        NewPassword = newPassword;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        // LockState, section size and password each go through stream.Write in this order, after
        // the subcommand ID.
        stream.Write(LockState);
        stream.Write(LockedSectionSize);
        stream.Write(NewPassword);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        // LockState and section size are shown in decimal here, the password as 6 hex digits.
        return base.GetPayloadString()
            + '|' + LockState //LockState
            + '|' + LockedSectionSize //LockSelection
            + '|' + NewPassword.ToHexString(6); //NewPassword
    }
}
