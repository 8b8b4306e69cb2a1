namespace DalroVio.Entities
{
    /// <summary>
    /// DSP platform of a device, as named by DspTypeHelper.
    /// </summary>
    public enum DspType
    {
        Unknown,
        DCell,
        DSPC,
        DSPD,
        DSPL,
        DSP_Sharc,
        DSP_Ipal,
        DSP_Mdrive,
        DSP_Flexa,
        DSP_LotoPx,
        DSP_LotoRk,
        DSP_Mezzo,
        DSP_4CHNDSP,
        DSP_TTM,

        // Platforms of the custom (third-party module) models and of the IPAL discovery reply;
        // they travel by name only (custom-model XML, model folders, vendor strings).
        DIGIMOD,
        DIGIMOD_DSP_D,
        DIGIMOD_PLUS,
        DSP_LITE,
        DSP_LITE_PLUS,
        ICEPOWER,
        ICEPOWER_MONO,
        ICEPOWER_STEREO,
        FDI,
        I_SERIES,
        MPS_MM,
        RUBIKON_TWO,
        INTERNAL,

        // Platforms named by other versions' models: the Adau 1452 base of the Adau models, its
        // Mr2 and WIZnet-bridged variants, and the second DSP4 generation of custom models
        // (appended, so no earlier name moves; stored by name like the others).
        Adau1452,
        Mr2,
        Wiznet,
        DSP4v2,

        // The Adau models' DSP kinds (values not given by the sources): IpalThird and Type5 plain; the three
        // DSP sections that the MiniMod/MDrive models combine with | are one bit each, above the plain values.
        IpalThird,
        Type5,
        BassDspConfiguration = 0x100,
        MidDsp = 0x200,
        HighDsp = 0x400,

        // The two M-Drive DSP generations DalroVio.Audio.Models.Ipal's blocks name (values not given by the sources), numbered
        // after the last plain value.
        FIRST_GEN = Type5 + 1,
        SECOND_GEN,

        // The DSP types of DalroVio.ArmoniaProMan.Common's ProMan licence check and custom models (values not given by the sources),
        // in the order its files name them; model files and model folders carry them by name. Cell,
        // DigiLite and the others keep their own names: their preset folders are mapped by DalroVio.ArmoniaProMan.Common's settings
        // manager (Cell to "DCell", DigiLite to "DspLite").
        No_Dsp,
        Controller24,
        Mdrive,
        Panther,
        PantherTTM,
        PantherQSys,
        Loto,
        Mezzo,
        Cell,
        DigiMod,
        DigiModDspD,
        DigiLite,
        LOTO,
        HarbingerX
    }
}
