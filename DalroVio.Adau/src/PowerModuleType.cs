namespace DalroVio.Adau
{
    /// <summary>
    /// Power module fitted in an ADAU based amplifier; each model names its own. The code only names and
    /// compares these members (it never casts, stores or sends them); PLDCELL_HP carries the number a model
    /// comment gives, the others none.
    /// </summary>
    public enum PowerModuleType
    {
        Adau14D400W,
        Adau20D800W,
        Adau_MDriveDspL,
        DIGIMOD_400W,
        DIGIMOD_800W,
        DigiMod1000,
        DigiMod2000PfcDspLite,
        DigiMod2004,
        DigiMod2004Pfc2DspLite,
        DigiMod3000Dsp,
        DigiMod3004Pfc2DspLite,
        DigiModDspD800,
        DigiMod_3004_PFC4_DSP_L,
        DspLite_DSPL,
        FourHC_DSPLite,
        IpalDspL,
        M_SERIES_50_Q_UNIVERSAL,
        Malta,
        MiniMod4DSP_LITE_LINE_LEVEL,
        OttoCanali,
        PLDCELL_HP = 221,
        PSM400,
        Pfc800
    }
}
