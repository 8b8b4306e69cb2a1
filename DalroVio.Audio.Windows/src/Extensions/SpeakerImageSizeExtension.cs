/*
 * Maps a speaker image size to a horizontal or vertical division.
 */
using System;
using DalroVio.Graphics.Enums;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Entities.RoutingLayout.Enums;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class SpeakerImageSizeExtension
    {
        /// <summary>
        /// Listed sizes map to Horizontal or Vertical; any value not listed throws
        /// ArgumentOutOfRangeException, so a new size needs a case here.
        /// </summary>
        public static Orientation ToDivision(this SpeakerImageSize size)
        {
            switch (size)
            {
                case SpeakerImageSize._110x40:
                case SpeakerImageSize._110x70:
                case SpeakerImageSize._110x55:
                case SpeakerImageSize._50x40:
                case SpeakerImageSize._220x110:
                    return Orientation.Horizontal;

                case SpeakerImageSize._55x70:
                case SpeakerImageSize._55x100:
                case SpeakerImageSize._110x165:
                case SpeakerImageSize._50x160:
                    return Orientation.Vertical;

                default:
                    throw new ArgumentOutOfRangeException(nameof(size), size, null);
            }
        }
    }
}
