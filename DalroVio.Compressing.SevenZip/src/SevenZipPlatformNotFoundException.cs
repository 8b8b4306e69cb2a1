using System;

namespace DalroVio.Compressing.SevenZip;

/// <summary>
/// Thrown when the platform assembly that provides the 7-Zip executable for the running operating
/// system ("DalroVio.Compressing.SevenZip.Win", ".Mac" or ".Linux") cannot be loaded.
/// </summary>
public class SevenZipPlatformNotFoundException : Exception
{
    public SevenZipPlatformNotFoundException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
