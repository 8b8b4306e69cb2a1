/*
 * Describes one module loaded from XML: name, description, ID, per-channel enable values, a
 * preset-name filter, module type and a list of default parameters.
 * ModuleDataProvider.LoadModuleData reads one such file through the cached XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DalroVio.Xml.Serialization;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class ModuleData
    {
        public ModuleData()
        {
            // An instance built by this constructor always has a non-null, empty parameter list.
            DefaultParameters = new List<ParameterInfo>();
        }
        public List<ParameterInfo> DefaultParameters { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string UniqueID { get; set; }
        public int Ch1Enabled{ get; set; }
        public int Ch2Enabled { get; set; }
        public string FilterPresetByName { get; set; }
        public enModuleType ModuleType { get; set; }
    }

    public class ModuleDataProvider
    {
        public static ModuleData LoadModuleData(string fileName)
        {
            try
            {
                var ser = XmlSerializerCache.Default.GetSerializer(typeof(ModuleData));
                using (var writer = System.Xml.XmlReader.Create(fileName))
                {
                    return (ModuleData)ser.Deserialize(writer);
                }
            }
            catch (Exception)
            {
            }
            // Any failure to open or parse the file, including a missing file, is swallowed. The
            // caller then gets a blank ModuleData and cannot tell a bad file from an empty one.
            return new ModuleData();
        }
    }
}
