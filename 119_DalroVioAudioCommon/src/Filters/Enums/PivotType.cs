using System.ComponentModel;

namespace DalroVio.Audio.Common.Filters.Enums
{
    /// <summary>
    /// Values are positional, starting at Horizontal = 0; add new members only at the end.
    /// </summary>
    public enum PivotType : byte
    {
        [Description("Horizontal")]
        Horizontal = 0,
        [Description("Vertical")]
        Vertical,
        [Description("Special 1")]
        Special1,
        [Description("Free")]
        Free,
        [Description("Special 2")]
        Special2
    }
}
