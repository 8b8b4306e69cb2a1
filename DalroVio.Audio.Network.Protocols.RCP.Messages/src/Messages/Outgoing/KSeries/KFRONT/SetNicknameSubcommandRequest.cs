using System;
using System.IO;
using DalroVio.Extensions;

namespace DalroVio.Audio.Network.Protocols.RCP.Messages.Outgoing.KSeries.KFRONT;

/// <summary>
/// Used to configure the global preset nick reference.
/// </summary>
public sealed class SetNicknameSubcommandRequest : GeneralPurposeCommandRequest
{
    /// <summary>
    /// Gets a value indicating whether the nickname is shown on the device front panel.
    /// </summary>
    public bool IsShown { get; private set; }

    /// <summary>
    /// Gets the nickname.
    /// </summary>
    public string Nickname { get; private set; }

    /// <inheritdoc/>
    public override TimeSpan Timeout => TimeSpan.FromSeconds(1);

    /// <summary>
    /// Initializes a new instance of the <see cref="SetNicknameSubcommandRequest" /> class.
    /// </summary>
    /// <param name="destinationId">The string representation of the unique ID of the device to receive this message.</param>
    /// <param name="nickname">The new nickname to be assigned to the device.</param>
    /// <param name="isShown">If true, the nickname will be shown on the device front panel.</param>
    public SetNicknameSubcommandRequest(string destinationId, string nickname, bool isShown) :
        base(destinationId, (byte)Rules.KFRONTSubCommandIDs.SetNickname, (int)Rules.RCRequestPriorities.HIGH, 3)
    {
        IsShown = isShown;
        //Transform nickname parameter into a 20 char ASCII padded/truncated string.
        if (nickname.Length > Rules.KFRONTConstants.KFRONT_MAX_NICKNAME_LENGTH)
        {
            // Truncated or space-padded to exactly KFRONT_MAX_NICKNAME_LENGTH characters so the
            // fixed-width ASCII field lines up; a null nickname throws.
            Nickname = nickname[..Rules.KFRONTConstants.KFRONT_MAX_NICKNAME_LENGTH];
        }
        else if (nickname.Length < Rules.KFRONTConstants.KFRONT_MAX_NICKNAME_LENGTH)
        {
            Nickname = nickname.PadRight(Rules.KFRONTConstants.KFRONT_MAX_NICKNAME_LENGTH, ' ');
        }
        else
        {
            Nickname = nickname;
        }
    }

    /// <inheritdoc />
    protected override void EncodePayload(Stream stream)
    {
        base.EncodePayload(stream);
        // The show flag is a single hex nibble placed before the fixed-width nickname.
        stream.WriteAsHexASCIINibble(IsShown);
        stream.WriteAsASCII(Nickname);
    }

    /// <inheritdoc />
    protected override string GetPayloadString()
    {
        return base.GetPayloadString()
            + '|' + IsShown.ToHexString(1) //Show
            + '|' + Nickname;
    }
}
