using DalroVio.CustomAttributes;

namespace DalroVio.Entities.Windows.Speakers
{
    public enum SpeakerModelType
    {
        /// <summary>
        /// Order values differ from declaration order; Wedge and Column both have 7.
        /// </summary>
        [Order(3)]
        LineArray,
        [Order(2)]
        SingleSub,
        [Order(5)]
        DoubleSub,
        [Order(1)]
        PointSource,
        [Order(7)]
        Wedge,
        [Order(4)]
        MediumSub,
        [Order(6)]
        CardioStack,
        [Order(7)]
        Column,
        [Order(8)]
        Ceiling,
        [Order(9)]
        Mover,

        // Types the speaker configurations name (the reset default and the image-size mapping);
        // they follow the types above so the numbers stored for those stay as they were.
        Other,
        ColumnTall,
        DoubleColumn,
        DoubleColumnExtraTall,
        DoubleColumnSlim,
        DoubleColumnTall,
        FullLine,
        Subwoofer,
        TallWedge,

        // Named by DalroVio.Audio.Windows's speaker-configuration check (value not given by the sources).
        SDS4inch,

        // Named by DalroVio.Audio.Windows's speaker-preset reader for a missing or unreadable type (value not given by the sources).
        Unknown,

        // The sub-harmonic (harmonics) speaker type the Flexa views offer only on devices that support
        // harmonics (value not given by the sources).
        HARMONICS,

        // The speaker type under which DalroVio.Audio.Models.Flexa's Harmonics block enables the harmonics generator (DalroVio.Windows's older
        // enum has it; value not given by the sources).
        Mute,
    }
}
