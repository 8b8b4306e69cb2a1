using System;
using System.IO;
using DalroVio.Extensions;
using DalroVio.Audio.Network.Protocols.RCP.Rules;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to change a KLDefault preset write password.
/// The request is considered successful if the new password has been
/// correctly applied or, when the device is locked, if the new and old passwords are the same.
/// </summary>
/// <remarks>
/// <para>The device is considered busy while being locked and, while executing this operation,
/// most of the commands from PC will be ignored.
/// In order to reduce stress on the embedded system, it's recommended not to poll while this operation is being performed.</para>
/// </remarks>
public sealed class ChangePresetWritePasswordSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <summary>
    /// Gets the new preset system password.
    /// </summary>
    public int NewPassword { get; private set; }

    /// <summary>
    /// Gets the current preset system password.
    /// </summary>
    public int OldPassword { get; private set; }

    /// <inheritdoc/>
    public override TimeSpan Timeout => TimeSpan.FromSeconds(1);

    /// <summary>
    /// Initializes a new instance of the <see cref="ChangePresetWritePasswordSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="oldpassword">The current preset system password.</param>
    /// <param name="newpassword">The new preset system password.</param>
    public ChangePresetWritePasswordSubcommandRequest(string destinationId, int oldpassword, int newpassword) :
        base(destinationId, (byte)KFRONTSubCommandIDs.ChangePresetSystemOwnerPin, (int)Rules.RCRequestPriorities.HIGH, 3)
    {
        OldPassword = oldpassword;
        NewPassword = newpassword;
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        // The board, command and subcommand IDs come first, then both passwords as raw ints
        // through stream.Write.
        base.EncodePayload(stream);
        stream.Write(OldPassword);
        stream.Write(NewPassword);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        // Each password is shown as 6 hex digits in the readable string.
        return base.GetPayloadString()
            + '|' + OldPassword.ToHexString(6) //OldPassword
            + '|' + NewPassword.ToHexString(6); //NewPassword

    }
}
