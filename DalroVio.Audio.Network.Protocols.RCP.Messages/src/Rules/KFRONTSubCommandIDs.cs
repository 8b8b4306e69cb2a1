namespace DalroVio.Audio.Network.Protocols.RCP.Rules;

/// <summary>
/// Ids of the KFRONT general purpose subcommands, the keys under which the K-series handler
/// registers their replies; a reply carries the id of its request. The blink sequence is a KFRONT
/// command of its own, answered under the KFRONT command registry's generic key.
/// </summary>
public enum KFRONTSubCommandIDs : byte
{
    SetNickname = (byte)'a',

    GetNickname = (byte)'b',

    BlinkElectronicStartSequence = (byte)'b',

    ChangePresetSystemOwnerPin = (byte)'c',

    SetKLDefaultLockStatus = (byte)'d',

    GetKLDefaultLockStatus = (byte)'e',

    GetPresetName = (byte)'g',

    GetPresetSystemLocking = (byte)'l',

    DeletePreset = (byte)'o',

    GetPresetsInStorage = (byte)'q',

    LoadPreset = (byte)'r',

    SavePresetFromGlobal = (byte)'w'
}
