using System;

namespace it.aldalia.Util.Config
{
    /// <summary>
    /// A section of the configuration UI schema (ConfigurationManagerConfiguration.xsd); cfgUIConfig is one.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.aldalia.it/ConfigurationManagerConfiguration.xsd")]
    public class Section
    {
    }
}
