/*
 * Describes one firmware image by model, source URI and version, with FileName taken from the URI
 * and an Offline flag left for callers.
 */
using System;
using System.IO;

namespace DalroVio.ArmoniaProMan.Common.Model;

public class FirmwareInfo
{
    public string Model { get; set; }
    public string Uri { get; set; }
    public Version Version { get; set; }
    public string FileName { get; set; }
    public bool Offline { get; set; }

    public FirmwareInfo()
    {
            
    }

    public FirmwareInfo(string model, string uri, Version version)
    {
        Model = model;
        Uri = uri;
        Version = version;
        // Takes the last path segment, so a URI ending in ".../x.fw" gives "x.fw".
        FileName = Path.GetFileName(uri);
    }
}
