using System.ComponentModel;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// Names the two shelves of a dual raised-cosine filter; stored as a byte.
    /// </summary>
    public enum DualRaisedCosineShelfIdentifier : byte
    {
        [Description("The A shelf")]
        A,
        [Description("The B shelf")]
        B,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
        FilterA = A,
        FilterB = B,

        // The names DalroVio.Audio.Models.Fragment's KDSP input equalizer gives to the two shelves.
        Low = A,
        High = B,

        // The names DalroVio.Audio.Network.Protocols.RCP.Messages's K-series handler gives to the two shelves.
        ShelfA = A,
        ShelfB = B

    }

}
