using System.ComponentModel;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// Stored as a short; the explicit numbers are the persisted values, so existing members must
    /// not be renumbered.
    /// </summary>
    public enum FiltersDefinition : short
    {
        [Description("Undefined")]
        Undefined=0,

        [Description("Garsalin")]
        Garsalin =1,

        [Description("XTA")]
        XTA = 2,

        [Description("Symmetric BSS")]
        SymmetricBSS = 3,

        [Description("Asymmetric BSS")]
        AsymmetricBSS = 4,

        [Description("Constant DBX")]
        ConstantDBX = 5,

        [Description("Adaptive DBX")]
        AdaptiveDBX = 6,

        [Description("Lake")]
        Lake = 7,

        [Description("Crown")]
        Crown = 8,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
        [Description("Biquadratic")]
        BIQUADRATIC = 9,
        [Description("D64")]
        D64 = 10,

        // Definitions DalroVio.Audio.Models.Adau's Adau filters name (values not given by the sources).
        [Description("Adau")]
        Adau = 11,
        [Description("ADAU1452")]
        ADAU1452 = 12,
        [Description("Input")]
        Input = 13,

        // Definitions DalroVio.Audio.Models.DSP4's DSP4 output and pre-output parametric filters name (values not given by the sources).
        [Description("DSP4")]
        DSP4 = 14,
        [Description("Parametric")]
        Parametric = 15,

        // The name another version gives to value 2.
        Definition_2 = XTA,
        RBJ

    }

}
