namespace DalroVio.Audio.Common.Equalizers.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// The pivot type.
    /// </summary>
    public enum PivotType : byte
    {
        /// <summary>
        /// Horizontal pivot.
        /// </summary>
        [Description("Horizontal")]
        Horizontal,
        /// <summary>
        /// Vertical pivot.
        /// </summary>
        [Description("Vertical")]
        Vertical,
        /// <summary>
        /// Special pivot.
        /// </summary>
        [Description("Special 1")]
        Special1,
        /// <summary>
        /// Free pivot.
        /// </summary>
        [Description("Free")]
        Free,
        /// <summary>
        /// Special pivot.
        /// </summary>
        [Description("Special 2")]
        Special2,
    }
}
