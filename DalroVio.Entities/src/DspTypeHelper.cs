/*
 * Turns a DSP type name into a DspType value, ignoring case. Null, blank or unrecognised text
 * gives DspType.Unknown, and no exception is thrown.
 */
namespace DalroVio.Entities
{
    public static class DspTypeHelper
    {
        public static DspType GetDspType(string type)
        {
            // Null, empty or whitespace-only input returns Unknown before ToLower can be called on
            // it.
            if (string.IsNullOrWhiteSpace(type))
            {
                return DspType.Unknown;
            }

            // Lower-cased with the current culture, so "DCELL" matches "dcell"; surrounding spaces
            // are not trimmed, so " dspc" gives Unknown.
            switch (type.ToLower())
            {
                case "dcell":
                    return DspType.DCell;
                
                case "dspc":
                    return DspType.DSPC;
                
                case "dspd":
                    return DspType.DSPD;
                
                case "dspl":
                    return DspType.DSPL;

                // "active" is a second name that maps to the same value as "dsp_sharc".
                case "active":
                case "dsp_sharc":
                    return DspType.DSP_Sharc;
                
                case "dsp_ipal":
                    return DspType.DSP_Ipal;
                
                case "dsp_mdrive":
                    return DspType.DSP_Mdrive;
                
                case "dsp_flexa":
                    return DspType.DSP_Flexa;
                
                case "dsp_lotopx":
                    return DspType.DSP_LotoPx;
                
                case "dsp_lotork":
                    return DspType.DSP_LotoRk;
                
                case "dsp_mezzo":
                    return DspType.DSP_Mezzo;
                    
                case "dsp_4chndsp":
                    return DspType.DSP_4CHNDSP;
                    
                case "dsp_ttm":
                    return DspType.DSP_TTM;
                
                default:
                    return DspType.Unknown;
            }
        }
    }
}
