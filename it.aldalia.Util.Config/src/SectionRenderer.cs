using System;

namespace it.aldalia.Util.Config
{
    /// <summary>
    /// The renderer that draws a section in the configuration UI (ConfigurationManagerConfiguration.xsd).
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.aldalia.it/ConfigurationManagerConfiguration.xsd")]
    public class SectionRenderer
    {
    }
}
