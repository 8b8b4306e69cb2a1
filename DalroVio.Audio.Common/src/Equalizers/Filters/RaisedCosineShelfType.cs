namespace DalroVio.Audio.Common.Equalizers.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// The XTA's raised-cosine shelf type.
    /// </summary>
    public enum RaisedCosineShelfType : byte
    {
        /// <summary>
        /// Low-shelf filter.
        /// </summary>
        [Description("Low-shelf")]
        Low = 1,
        /// <summary>
        /// High-shelf filter.
        /// </summary>
        [Description("High-shelf")]
        High = 0,
    }
}
