/*
 * Turns a speaker model type into the image size it is drawn with, which
 * SpeakerImageSizeExtension.ToDivision can then turn into a split orientation.
 */
using System;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Entities.Windows.Speakers;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class SpeakerModelTypeExtension
    {
        /// <summary>
        /// Several model types share one image size: Wedge and FullLine use 110x70, and
        /// DoubleColumn and TallWedge use 55x70. Unlisted types throw.
        /// </summary>
        public static SpeakerImageSize ToImageSize(this SpeakerModelType type)
        {
            // Every size returned below is one ToDivision handles, so chaining the two throws only
            // for an unlisted model type. The 220x110 size is never produced here.
            switch (type)
            {
                case SpeakerModelType.Column:
                    return SpeakerImageSize._110x40;

                case SpeakerModelType.DoubleColumn:
                    return SpeakerImageSize._55x70;

                case SpeakerModelType.Wedge:
                    return SpeakerImageSize._110x70;

                case SpeakerModelType.DoubleColumnTall:
                    return SpeakerImageSize._55x100;

                case SpeakerModelType.FullLine:
                    return SpeakerImageSize._110x70;

                case SpeakerModelType.Subwoofer:
                    return SpeakerImageSize._110x55;

                case SpeakerModelType.ColumnTall:
                    // For example, ColumnTall gives 110x165, which ToDivision maps to Vertical.
                    return SpeakerImageSize._110x165;

                case SpeakerModelType.DoubleColumnExtraTall:
                    return SpeakerImageSize._50x160;

                case SpeakerModelType.DoubleColumnSlim:
                    return SpeakerImageSize._50x40;

                case SpeakerModelType.TallWedge:
                    return SpeakerImageSize._55x70;

                default:
                    // The exception carries the unmatched type as its actual value.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
