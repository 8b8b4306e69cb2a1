/*
 * Read-only settings for drawing a speaker's custom image, whose size is chosen from the fixed
 * SpeakerImageSize set.
 */
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using DalroVio.Graphics.Enums;

namespace DalroVio.Audio.Entities.RoutingLayout.Interfaces;

public interface IHaveSpeakerImageInfo
{
    string TempFilePath { get; }

    string CustomImageName { get; }

    SpeakerImageSize CustomImageSize { get; }

    Orientation Division { get; }

    bool ImproveTextReadability { get; }

    double Opacity { get; }
}
