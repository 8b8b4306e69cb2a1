/*
 * Selects a parametric or graphical equalizer layer, each value with display text.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Common.InputEqualizer
{
    /// <summary>
    /// The values are set explicitly, so reordering the members keeps each stored byte unchanged.
    /// </summary>
    public enum InputEqualizerLayerMode : byte
    {
        [Description("Parametric")]
        Parametric = 0,

        [Description("Graphical")]
        Graphical = 1,
    }
}
