/*
 * Pairs an entry name with a content stream for a SharpZipLib zip archive; GetSource returns that
 * same stream every time, so the stream is read from wherever its position stands.
 */
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

namespace DalroVio.Serialization {

  /// <summary>
  /// Encapsulates the information of a file to be added into a zip archive 
  /// </summary>
  /// <param name="Name">File name to be used in the zip archive</param>
  /// <param name="Stream">File content to be used in the zip archive</param>
  public record StreamEntry(string Name, Stream Stream) : IStaticDataSource {
    public Stream GetSource() => Stream;
  }
}
