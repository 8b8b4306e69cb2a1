namespace DalroVio.Audio.Common.Equalizers.Filters
{
    using System.ComponentModel;

    /// <summary>
    /// The XTA's shelf identifier.
    /// </summary>
    public enum DualRaisedCosineShelfIdentifier : byte
    {
        /// <summary>
        /// The "A" shelf.
        /// </summary>
        [Description("The A shelf")]
        A = 0,
        /// <summary>
        /// The "B" shelf.
        /// </summary>
        [Description("The B shelf")]
        B = 1,
    }
}
