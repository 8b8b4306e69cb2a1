#region Using Directives


#endregion

namespace DalroVio.Audio.CustomModels
{
    /// <summary>
    /// Enumeration that corresponds to Garsalin Audio Devices
    /// </summary>
    public enum enDspType
    {
        /// <summary>
        /// Unknown DSP
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Sharc
        /// </summary>
        DSP_Sharc = 1,
        /// <summary>
        /// DSPC
        /// </summary>
        DSPC,
        /// <summary>
        /// DSPD
        /// </summary>
        DSPD,
        /// <summary>
        /// Dcell
        /// </summary>
        DCell,
        /// <summary>
        /// DSPL
        /// </summary>
        DSPL
    }

}
