using System.IO;

namespace DalroVio.Serialization
{
  /// <summary>
  /// An object that writes itself to, and reads itself back from, plain text.
  /// </summary>
  public interface ITextSerializable
  {
    void ReadText(TextReader reader);

    void WriteText(TextWriter writer);
  }
}
