namespace DalroVio.Audio.Network.Protocols.RCP.Rules;

/// <summary>
/// Widths of the KFRONT text fields, the same the KFRONT replies read: a nickname of 20
/// characters after its shown flag, a preset name of 40 characters.
/// </summary>
public static class KFRONTConstants
{
    public const int KFRONT_MAX_NICKNAME_LENGTH = 20;

    public const int KFRONT_MAX_PRESET_NAME_LENGTH = 40;
}
