/*
 * Byte-sized set of pivot kinds, each with a Description attribute text. No member sets its own
 * value except Horizontal at 0, so the values count up in declaration order and Corner ends at 15.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Common.Filters.Enums
{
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
        Special2,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
        [Description("None")]
        None,
        /// <summary>
        /// CLEAN takes 6, the next value after None. Inserting or removing any earlier member
        /// shifts every later value.
        /// </summary>
        [Description("Clean")]
        CLEAN,
        [Description("Shifted")]
        SHIFTED,
        [Description("Column")]
        COLUMN,
        [Description("Q")]
        Q,
        [Description("Reverse Q")]
        REVERSE_Q,
        [Description("Frequency")]
        Frequency,
        [Description("Frequency, no gain")]
        FrequencyNoGain,
        [Description("Gain")]
        Gain,
        [Description("Left slope")]
        SlopeLeft,
        [Description("Right slope")]
        SlopeRight,
        [Description("Corner")]
        Corner

    }
}
