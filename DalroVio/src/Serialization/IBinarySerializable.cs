using System.IO;

namespace DalroVio.Serialization
{
  /// <summary>
  /// An object that writes itself to, and reads itself back from, a binary stream.
  /// </summary>
  public interface IBinarySerializable
  {
    void ReadBinary(BinaryReader reader);

    void WriteBinary(BinaryWriter writer);
  }
}
