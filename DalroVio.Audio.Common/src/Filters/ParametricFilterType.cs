namespace DalroVio.Audio.Common.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// The parametric filter type.
    /// </summary>
    public enum ParametricFilterType : short
    {
        /// <summary>
        /// Peaking filter.
        /// </summary>
        [Description("Peaking")]
        Peaking = 0,
        /// <summary>
        /// Low shelf filter given 6 db/oct regardless of the slope.
        /// </summary>
        [Description("Low Shelving 6")]
        LowShelving6 = 1,
        /// <summary>
        /// High shelf filter given 6 db/oct regardless of the slope.
        /// </summary>
        [Description("High Shelving 6")]
        HighShelving6 = 2,
        /// <summary>
        /// Low shelf filter given 12 db/oct regardless of the slope.
        /// </summary>
        [Description("Low Shelving 12")]
        LowShelving12 = 3,
        /// <summary>
        /// High shelf filter given 12 db/oct regardless of the slope.
        /// </summary>
        [Description("High Shelving 12")]
        HighShelving12 = 4,
        /// <summary>
        /// Low shelf filter given 3 db/oct regardless of the slope.
        /// </summary>
        [Description("Low Shelving 3")]
        LowShelving3 = 5,
        /// <summary>
        /// High shelf filter given 3 db/oct regardless of the slope.
        /// </summary>
        [Description("High Shelving 3")]
        HighShelving3 = 6,
        /// <summary>
        /// Low shelf filter given 9 db/oct regardless of the slope.
        /// </summary>
        [Description("Low Shelving 9")]
        LowShelving9 = 7,
        /// <summary>
        /// High shelf filter given 9 db/oct regardless of the slope.
        /// </summary>
        [Description("High Shelving 9")]
        HighShelving9 = 8,
        /// <summary>
        /// Low shelf filter given 15 db/oct regardless of the slope.
        /// </summary>
        [Description("Low Shelving 15")]
        LowShelving15 = 9,
        /// <summary>
        /// High shelf filter given 15 db/oct regardless of the slope.
        /// </summary>
        [Description("High Shelving 15")]
        HighShelving15 = 10,
        /// <summary>
        /// Low shelf filter.
        /// </summary>
        [Description("Low-shelve")]
        LowShelving = 11,
        /// <summary>
        /// High shelf filter.
        /// </summary>
        [Description("High-shelve")]
        HighShelving = 12,
        /// <summary>
        /// Low pass filter.
        /// </summary>
        [Description("Low-pass")]
        LowPass = 13,
        /// <summary>
        /// High pass filter.
        /// </summary>
        [Description("High-pass")]
        HighPass = 14,
        /// <summary>
        /// Band pass filter.
        /// </summary>
        [Description("Band-pass")]
        BandPass = 15,
        /// <summary>
        /// Band stop filter.
        /// </summary>
        [Description("Band-stop")]
        BandStop = 16,
        /// <summary>
        /// All pass filter.
        /// </summary>
        [Description("All-pass")]
        AllPass = 17,
        [Description("Precision interpolated")]
        PrecisionInterpolally = 18,
        [Description("Bypass")]
        Bypass = 19,
        [Description("Diffusion filter")]
        DiffusionFilter = 20,
        [Description("OB filter")]
        OBFilter = 21,
        [Description("Notch")]
        Notch = 22,
    }

}
