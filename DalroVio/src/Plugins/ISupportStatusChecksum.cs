/*
 * Declares a single-method contract for objects that return a status checksum string.
 */
namespace DalroVio.Plugins
{
  public interface ISupportStatusChecksum
  {
    string GetChecksum();
  }
}
