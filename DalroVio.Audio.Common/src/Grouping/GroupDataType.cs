/*
 * Byte-sized set of group data kinds, numbered 0 to 2 in declaration order, each with a
 * Description text.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Common.Grouping
{
    public enum GroupDataType : byte
    {
        [Description("Basic")]
        Basic,
        [Description("Advanced")]
        Advanced,
        [Description("Input equalizer")]
        InputEqualizer
    }

}
