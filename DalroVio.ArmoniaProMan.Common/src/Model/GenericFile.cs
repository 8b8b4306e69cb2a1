/*
 * An abstract synchronizable file base that registers OemLogo as a known XML subtype.
 */
using System.Xml.Serialization;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    [XmlInclude(typeof(OemLogo))]
    public abstract class GenericFile : BaseSynchonizableFile
    {
        protected GenericFile()
        {
        }
    }
}
