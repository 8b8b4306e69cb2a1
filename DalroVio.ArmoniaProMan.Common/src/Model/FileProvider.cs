/*
 * Reads and writes a list of GenericFile records as XML at a given path, using serializers from
 * XmlSerializerCache.
 */
using DalroVio.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace DalroVio.ArmoniaProMan.Common.Model;

public static class FileProvider
{
    /// <summary>
    /// When no file exists, an empty list is written first, and a failure of that write escapes
    /// this method because it is outside the try. Failures in reading or deserializing are
    /// swallowed and give null.
    /// </summary>
    public static List<GenericFile> LoadFileDataFromDir(string filePath)
    {
        if (!File.Exists(filePath))
        {
            StoreFileData(new List<GenericFile>(), filePath);
            Thread.Sleep(150);
        }

        try
        {
            var serializer = XmlSerializerCache.Default.GetSerializer(typeof(List<GenericFile>));
            using var reader = XmlReader.Create(filePath);
            return serializer.Deserialize(reader) as List<GenericFile>;
        }
        catch (Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// Errors are passed on to the caller, so a failed write is reported.
    /// </summary>
    public static void StoreFileData(List<GenericFile> files, string filePath)
    {
        try
        {
            // For a plain List<GenericFile>, this type matches the one LoadFileDataFromDir asks
            // the cache for.
            var serializer = XmlSerializerCache.Default.GetSerializer(files.GetType());
            using var writer = XmlWriter.Create(filePath);
            serializer.Serialize(writer, files);
        }
        catch (Exception)
        {
            throw;
        }
    }
}
