using System.ComponentModel;
using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Equalizers;

/// <summary>
/// The type was renamed, and the migration attribute lets data saved under the old name still load.
/// </summary>
[VersionAgnosticSerializable]
[TypeMigratedFrom("DalroVio.Audio.Common", "DalroVio.Audio.Common.InputEqualizer.InputEqualizegrLayerMode")]
public enum LayerMode : byte {
    /// <summary>
    /// Input equalizer parameter layer mode
    /// </summary>
    [Description("Parametric")]
    Parametric = 0,

    /// <summary>
    /// Input equalizer graphical layer mode
    /// </summary>
    [Description("Graphical")]
    Graphical = 1,

    /// <summary>
    /// Layer switched off (value not given by the sources).
    /// </summary>
    Off,

    /// <summary>
    /// Layer that the groups' equalizers bypass (value not given by the sources).
    /// </summary>
    GroupsBypass,

    // DalroVio.Audio.Models.DSP4's DSP4 input equalizer name for a layer that does nothing.
    ByPass = Off,

    // DalroVio.Audio.Models.Windows.Converters's layer-mode visibility converter's name for Off (DalroVio.Audio.Models's copy of it reads Off).
    Drive = Off,

    // DalroVio.Audio.Models.Groups's group input equalizer: the layers' first mode (value not given by the sources).
    AllPass = GroupsBypass + 1,

    // DalroVio.Audio.Models.DSP4.UI's DSP4 input-equalizer layer view: a layer whose filters cannot be edited (value not given by the sources).
    Locked,

    // DalroVio.Audio.Controls's layer-mode visibility converter: no particular mode (value not given by the sources, numbered on from the last member).
    Any,
}

