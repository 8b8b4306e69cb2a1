/*
 * Maps each project version file format to the extension its files carry, throwing for any value
 * not matched, including undefined enum values cast from integers.
 */
using DalroVio.WebSDK.CloudProjects.Enums;
using System;

namespace DalroVio.Audio.Projects.Extensions;

public static class ProjectVersionFileFormatExtensions
{
    //What's the file extension for the given file format?
    public static string ToFileExtension(this ProjectVersionFileFormat fileFormat) =>
        fileFormat switch
        {
            ProjectVersionFileFormat.Paw3 => ".paw3",
            ProjectVersionFileFormat.Paw4 => ".paw4",
            _ => throw new Exception($"Unknown file format {fileFormat}"),
        };
}
