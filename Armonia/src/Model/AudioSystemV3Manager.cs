/*
 * Exports an audio system in two stages, and returns false if any stage fails. First, the V2
 * exporter writes a protobuf file to a unique temporary path and returns the system info. Then the
 * V3 helper builds the final status file at the requested path from that file and that info.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalroVio.Audio.Projects.Status.AudioSystem;
using DalroVio.Audio.Projects.Status;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Interfaces;
using DalroVio.IO;
using DalroVio.Versioning;

namespace Armonia.Model;

public static class AudioSystemV3Manager
{
    public static Boolean ExportAudioSystem(String path, AudioSystemV2Manager.ExportAudioSystemParams parameters, Boolean isTemplate)
    {
        if (parameters?.AudioSystem == null)
            return false;

        var tmpProtobufPath = TempManager.GetUniqueTempFileName(".tmp");
        if (!AudioSystemV2Manager.ExportAudioSystem(tmpProtobufPath, parameters, out var tmpSystemInfo, isTemplate))
            return false;

        if (!AudioSystemV3Helper.CreateAudioSystemStatus(tmpProtobufPath, path, tmpSystemInfo))
            return false;

        return true;
    }
}
