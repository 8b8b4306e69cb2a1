/*
 * Reads or writes an ISerializableData object through a file in XML, binary or text form, handing
 * the opened reader or writer to the object's own read or write method for that format and
 * disposing it afterwards; it also reads a file's bytes into an array.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DalroVio.Serialization
{
  public static class SerializationHelper
  {
    public static bool Load(ISerializableData data, string path, SerializationType serializationType)
    {
      // A missing file yields false before the format is checked, so an unsupported format with a
      // missing path returns false instead of throwing.
      if(false == File.Exists(path)) {
        return false;
      }

      if (serializationType == SerializationType.Xml) {

        using (XmlTextReader reader = new XmlTextReader(path)) {
          // With no resolver, external resources that the document refers to are not fetched while
          // it is read.
          reader.XmlResolver = null;
          data.ReadXml(reader);
        }

        return true;
      }
      else if (serializationType == SerializationType.Binary) {

        using (BinaryReader r = new BinaryReader(File.Open(path, FileMode.Open))) {
          data.ReadBinary(r);
        }

        return true;
      }
      else if (serializationType == SerializationType.Text) {

        using (TextReader r = File.OpenText(path)) {
          data.ReadText(r);
        }

        return true;
      }
      else {
        throw new InvalidOperationException("The serialization type '" + serializationType.ToString() + "' is not supported");
      }
    }

    public static void Save(ISerializableData data, string path, SerializationType serializationType)
    {
      if(serializationType == SerializationType.Xml) {

        // Encoding.Unicode writes the XML as UTF-16, and the writer creates the file or overwrites
        // an existing one.
        using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.Unicode)) {
          data.WriteXml(writer);
        }
      }
      else if(serializationType == SerializationType.Binary) {

        using (BinaryWriter w = new BinaryWriter(File.Open(path, FileMode.Create))) {
          data.WriteBinary(w);
        }
      }
      else if(serializationType == SerializationType.Text) {
        
        using(TextWriter w = File.CreateText(path)) {
          data.WriteText(w);
        }
      }
      else {
        throw new InvalidOperationException("The serialization type '" + serializationType.ToString() + "' is not supported");
      }
    }

    public static byte[] ReadBytesFromFile(string file)
    {
      using (FileStream fs = File.OpenRead(file))
      {
        // Sizes the array to the file's length and fills it with a single Read call starting at
        // offset zero.
        byte[] ByteArray = new byte[fs.Length];
        fs.Read(ByteArray, 0, Convert.ToInt32(fs.Length));
        return ByteArray;
      }
    }
  }
}
