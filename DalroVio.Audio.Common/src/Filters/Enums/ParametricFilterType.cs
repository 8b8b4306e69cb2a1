using System.ComponentModel;
using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// The values are implicit and positional, from Peaking = 0 up to AllPass = 17. Inserting a
    /// member shifts every later stored value, so append new members at the end.
    /// </summary>
    [VersionAgnosticSerializable]
    [TypeMigratedFrom("DalroVio.Audio.Common", "DalroVio.Audio.Common.Filters.ParametricFilterType")]
    public enum ParametricFilterType : short
    {
        [Description("Peaking")]
        Peaking,

        [Description("Low Shelving 6")]
        LowShelving6,

        [Description("High Shelving 6")]
        HighShelving6,

        [Description("Low Shelving 12")]
        LowShelving12,

        [Description("High Shelving 12")]
        HighShelving12,

        [Description("Low Shelving 3")]
        LowShelving3,

        [Description("High Shelving 3")]
        HighShelving3,

        [Description("Low Shelving 9")]
        LowShelving9,

        [Description("High Shelving 9")]
        HighShelving9,

        [Description("Low Shelving 15")]
        LowShelving15,

        [Description("High Shelving 15")]
        HighShelving15,

        [Description("Low-shelve")]
        LowShelving,

        [Description("High-shelve")]
        HighShelving,

        [Description("Low-pass")]
        LowPass,

        [Description("High-pass")]
        HighPass,

        [Description("Band-pass")]
        BandPass,

        [Description("Band-stop")]
        BandStop,

        [Description("All-pass")]
        AllPass,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
        Parametric = Peaking,
        LowShelf6 = LowShelving6,
        HighShelf6 = HighShelving6,
        LowShelf9 = LowShelving9,
        HighShelf9 = HighShelving9,
        LowShelf12 = LowShelving12,
        HighShelf12 = HighShelving12,
        LOW_SHELF = LowShelving,
        HIGH_SHELF = HighShelving,
        Lowpass = LowPass,
        Highpass = HighPass,
        Bandpass = BandPass,
        Notch = BandStop,
        [Description("Low Shelving 18")]
        LowShelf18 = 18,
        [Description("High Shelving 18")]
        HighShelf18,
        [Description("Low Shelving 24")]
        LowShelf24,
        [Description("High Shelving 24")]
        HighShelf24,
        [Description("Low Shelving 36")]
        LowShelf36,
        [Description("High Shelving 36")]
        HighShelf36,
        [Description("Low-pass first order")]
        LowpassFirstOrder,
        [Description("High-pass first order")]
        HighpassFirstOrder,
        [Description("Bypass")]
        Bypass,
        LowPassFirstOrder12,
        // Types DalroVio.Audio.Models.Adau's Adau input equalizer names (values not given by the sources).
        [Description("Low-pass BK")]
        LowPassBk,
        [Description("High-pass BK")]
        HighPassBk,

        // Members the XML equalizer import of 061 (BiquadEqualizer) names: new values where no member stands for
        // them (values not given by the sources), an alias where it names an existing value.
        [Description("Transition filter")]
        TransitionFilter,
        [Description("Passive filter")]
        PassiveFilter,
        BandPassFilter = BandPass,
        AllPassFilter = AllPass,
        HighShelfFilter = HighShelving,
        LowShelfFilter = LowShelving,
        // Names DalroVio.Audio.Models.Adau's Adau output equalizer gives to the plain shelving types.
        LowShelf = LowShelving,
        HighShelf = HighShelving,

        // Members DalroVio.Audio.Common.Windows's Y-closure converter names: new values (not given by the sources), an alias where it
        // names an existing value.
        SecondOrderHighPass = 32,
        LinkwitzRileyHighPass,
        FirstOrderHighShelf,
        FirstOrderLowShelf,
        SecondOrderLowPass,
        LinkwitzRileyLowPass,
        FirstOrderAllPass,
        SecondOrderAllPass,
        BandPass2,
        BandPass3,
        FirstOrderHighPass = HighpassFirstOrder,
        FirstOrderLowPass = LowpassFirstOrder,

        // DalroVio.Audio.Models.Ipal's IPAL parametric filter: PEAK is Peaking; the CO types (values not given by the sources) are new.
        PEAK = Peaking,
        CO8 = BandPass3 + 1,
        CO1,
        CO2,
        CO3,
        CO4,
        CO512,
        CO16,

        // DalroVio.Audio.Models.Flexa's grey-box manager (X series): PeakingEQ is Peaking; the two Linkwitz shelving types (values not given by
        // the sources) are new.
        PeakingEQ = Peaking,
        Linkwitz1 = CO16 + 1,
        Linkwitz2,
        // DalroVio.Audio.Extensions.GreyBoxes's grey-box helper: the alternative shelving types of the K-DSP output equalizer (values not given by
        // the sources).
        HighShelfAlternative,
        LowShelfAlternative
    }
}
