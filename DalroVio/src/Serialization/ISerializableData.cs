using System.Xml.Serialization;

namespace DalroVio.Serialization
{
  /// <summary>
  /// An object that can be saved and loaded as XML, binary or text (see SerializationHelper).
  /// </summary>
  public interface ISerializableData : IXmlSerializable, IBinarySerializable, ITextSerializable
  {
  }
}
