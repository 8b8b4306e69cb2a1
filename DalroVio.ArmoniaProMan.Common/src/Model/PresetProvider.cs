using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using DalroVio.Xml.Serialization;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Reads and writes the vendor's speaker preset library file, as FileProvider does the file library.
    /// </summary>
    public static class PresetProvider
    {
        /// <summary>
        /// Creates an empty library file first if none exists, then reads it back. A file that cannot be
        /// read gives an empty list.
        /// </summary>
        public static List<PresetData> LoadPresetDataFromDir(string filePath)
        {
            if (!File.Exists(filePath))
            {
                StorePresetData(new List<PresetData>(), filePath);
                Thread.Sleep(150);
            }

            try
            {
                var serializer = XmlSerializerCache.Default.GetSerializer(typeof(List<PresetData>));
                using var reader = XmlReader.Create(filePath);
                return serializer.Deserialize(reader) as List<PresetData> ?? new List<PresetData>();
            }
            catch (Exception)
            {
            }

            return new List<PresetData>();
        }

        /// <summary>
        /// Errors are passed on to the caller, so a failed write is reported.
        /// </summary>
        public static void StorePresetData(List<PresetData> presets, string filePath)
        {
            try
            {
                var serializer = XmlSerializerCache.Default.GetSerializer(presets.GetType());
                using var writer = XmlWriter.Create(filePath);
                serializer.Serialize(writer, presets);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
