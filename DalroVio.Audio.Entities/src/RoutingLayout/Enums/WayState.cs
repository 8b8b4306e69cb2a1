using DalroVio.Serialization;

namespace DalroVio.Audio.Entities.RoutingLayout.Enums;

/// <summary>
/// Serialized across versions and migrated from an older type, so renaming a member breaks loading
/// saved layouts.
/// </summary>
[VersionAgnosticSerializable]
[TypeMigratedFrom("DalroVio.Audio.Windows", "DalroVio.Audio.Windows.Enums.WayState")]
public enum WayState
{
    Visible,
    Hidden,
    Off,

    // The name DalroVio.Audio.Models.Flexa.Views's bridged-ways converter gives to the state whose ways it shows.
    NotUsed = Visible
}
