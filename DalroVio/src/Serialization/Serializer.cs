/*
 * Serializes and deserializes objects of a reference type T to and from files, streams and
 * strings, using either an XmlSerializer taken from XmlSerializerCache.Default or the
 * BinaryFormatter. Every file and string overload opens a stream and delegates to the matching
 * stream overload, which does the actual work. Binary reads always go through the version-agnostic
 * binder, which rejects types outside its allow-list, and through a surrogate selector that
 * intercepts serialized type references. Binary writes use a binder only when one is passed in or
 * requested.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using DalroVio.Extensions;
using DalroVio.Xml.Serialization;
using System.Runtime.Serialization;
using System.Reflection;
using System.IO;
using System;

namespace DalroVio.Serialization
{
  public static class Serializer<T> where T : class
  {
    public static string GetXml(T obj) {

      // Relies on SaveXml leaving the stream open, which the default XmlWriterSettings do;
      // rewinding to zero is needed because writing leaves the position at the end, where
      // ReadToEnd would return an empty string.
      using (var stream = new MemoryStream()) {
        SaveXml(obj, stream);
        stream.Position = 0;

        using (var reader = new StreamReader(stream)) {
          return reader.ReadToEnd();
        }
      }
    }

    [Obsolete("This method uses BinaryFormatter that is obsolete")]
    public static T LoadBinary(string fileName)
    {
      using (Stream stream = File.OpenRead(fileName))
      {
        return LoadBinary(stream);
      }
    }

    /// <summary>
    /// Registers a surrogate for System.UnitySerializationHolder only when the running framework
    /// has that type; otherwise the selector holds no surrogate and deserialization proceeds as if
    /// there were none.
    /// </summary>
    private sealed class net5FixSurrogateSelector : SurrogateSelector {

      public net5FixSurrogateSelector() {
        var holderType = Type.GetType("System.UnitySerializationHolder");
        if (holderType != null) {
          AddSurrogate(holderType, new StreamingContext(StreamingContextStates.All), new net5FixSurrogate());
        }
      }

      private class net5FixSurrogate : ISerializationSurrogate
      {
       
        public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
        {
          // The surrogate is used only while reading, so writing an object through it fails.
          throw new NotSupportedException();
        }

        public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {
          // Instead of filling obj, returns an IObjectReference, so the formatter later calls
          // GetRealObject to obtain the object that takes its place.
          return new net5FixObjectReference(info);
        }

        private class net5FixObjectReference : IObjectReference
        {
          private readonly SerializationInfo m_info;

          public net5FixObjectReference(SerializationInfo info)
          {
            m_info = info;
          }

          /// <summary>
          /// Returns the object a genuine holder would produce, or the UnsupportedObject singleton
          /// when Data or AssemblyName is empty or when building or resolving the holder throws;
          /// exceptions are written to the console and are not rethrown.
          /// </summary>
          public object GetRealObject(StreamingContext context)
          {
            try
            {
              var data = m_info.GetString("Data");
              var assembly = m_info.GetString("AssemblyName");

              // Looks for UnitySerializationHolder with no relevant data and it throws a FullNotSupportedException when calling '_ = unitySerializationHolder.InstanceType;'
              // So we return null so UnitySerializationHolder.GetRealObject returns null to the binder telling the dotnet lib that the type is unsupported.
              if (string.IsNullOrEmpty(data) || string.IsNullOrEmpty(assembly))
              {
                return UnsupportedObject.Instance;
              }

              // _ = unitySerializationHolder.InstanceType; We need to know it's an unsupported type before calling this as it throws an exception when no proper data is saved.
              var unitySerializationHolder = (IObjectReference)Activator.CreateInstance(Type.GetType("System.UnitySerializationHolder"), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { m_info, context }, null);
              // The holder is created by reflection from the captured SerializationInfo and
              // context, then asked for the real object it stands for.
              return unitySerializationHolder.GetRealObject(context);
            }
            catch (Exception ex)
            {
              // _ = unitySerializationHolder.InstanceType; throws a FullNotSupportedException only catched in net6+ when trying to deserialize a UnitySerializationHolder.
              Console.WriteLine(ex);
              return UnsupportedObject.Instance;
            }
          }
        }
      }
    }

    [Obsolete("This method uses BinaryFormatter that is obsolete")]
    public static T LoadBinary(Stream stream)
    {
      // The binder resolves every type named in the stream and throws SerializationException for
      // any type outside its allow-list; the cast below throws InvalidCastException when the root
      // object is not a T.
      var formatter = new BinaryFormatter()
      {
        AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
        Binder = VersionAgnosticSerializationBinder.Default,
        SurrogateSelector = new net5FixSurrogateSelector(),
      };

      return (T)formatter.Deserialize(stream);
    }

    public static T LoadXml(string fileName) {

      return LoadXml(fileName, new XmlReaderSettings());
    }

    public static T LoadXml(string fileName, XmlReaderSettings settings) {

      // FileMode.Open throws when the file does not exist.
      using(var stream = File.Open(fileName, FileMode.Open)) {
        return LoadXml(stream, settings);
      }
    }

    public static T LoadXml(Stream stream) {

      return LoadXml(stream, new XmlReaderSettings());
    }

    public static T LoadXml(Stream stream, XmlReaderSettings settings) {

      // The XmlReader is disposed here but, with default settings, leaves the caller's stream
      // open.
      using(var textReader = XmlReader.Create(stream, settings)) {
        return ReadXml(textReader);
      }
    }

    public static T LoadXmlString(string xml) {
		
      return LoadXmlString(xml, new XmlReaderSettings());
    }

    /// <summary>
    /// NOTE: This methods load a string to a stream. The string has utf-8 encoding. So automatically utf-8 is used to read from this stream
    /// </summary>
    public static T LoadXmlString(string xml, XmlReaderSettings settings) {

      using(var stream = xml.GetStream()) {
        return LoadXml(stream, settings);
      }
    }

    public static T ReadXml(XmlReader reader) {

      // Gets the serializer for T from XmlSerializerCache.Default rather than constructing one
      // here.
      var serializer = XmlSerializerCache.Default.GetSerializer(typeof(T));
      return (T)serializer.Deserialize(reader);
    }

    [Obsolete("This method uses BinaryFormatter that is obsolete")]
    public static void SaveBinary(T obj, string fileName)
    {
      SaveBinary(obj, fileName, null);
    }

    [Obsolete("This method uses BinaryFormatter that is obsolete")]
    public static void SaveBinary(T obj, Stream stream)
    {
      SaveBinary(obj, stream, null);
    }

    /// <summary>
    /// Writes with the version-agnostic binder (type names without versions, as the newer generation reads them) when
    /// <paramref name="convertTypes"/> is set, else as <see cref="SaveBinary(T, Stream)"/>.
    /// </summary>
    [Obsolete("This method uses BinaryFormatter that is obsolete")]
    public static void SaveBinary(T obj, Stream stream, bool convertTypes)
    {
      SaveBinary(obj, stream, convertTypes ? VersionAgnosticSerializationBinder.Default : null);
    }

    [Obsolete("This method uses BinaryFormatter that is obsolete")]
    public static void SaveBinary(T obj, string fileName, System.Runtime.Serialization.SerializationBinder binder) {
      using (Stream stream = File.Create(fileName)) {
        SaveBinary(obj, stream, binder);
      }
    }

    [Obsolete("This method uses BinaryFormatter that is obsolete")]
    public static void SaveBinary(T obj, Stream stream, System.Runtime.Serialization.SerializationBinder binder)
    {
      // The CrossAppDomain context state is what ISerializable types see in GetObjectData; a null
      // binder keeps the formatter's own type naming.
      var formatter = new BinaryFormatter() {
        Context = new StreamingContext(StreamingContextStates.CrossAppDomain),
        AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple,
      };

      if (binder != null) {
        formatter.Binder = binder;
      }

      formatter.Serialize(stream, obj);
    }

    public static void SaveXml(T obj, string fileName) {
      var settings = new XmlWriterSettings() {
        Indent = true,
      };

      SaveXml(obj, fileName, settings);
    }

    public static void SaveXml(T obj, string fileName, XmlWriterSettings settings) {
      // FileMode.Create truncates an existing file, so a shorter document leaves no trailing bytes
      // from the old one.
      using(var stream = File.Open(fileName, FileMode.Create)) {
        SaveXml(obj, stream, settings);
      }
    }

    public static void SaveXml(T obj, Stream stream) {
      var settings = new XmlWriterSettings() {
        Indent = true,
      };

      SaveXml(obj, stream, settings);
    }

    public static void SaveXml(T obj, Stream stream, XmlWriterSettings settings) {
      using(var writer = XmlWriter.Create(stream, settings)) {
        // WriteStartDocument emits the XML declaration before the serializer writes the root
        // element.
        writer.WriteStartDocument();
        WriteXml(writer, obj);
        writer.WriteEndDocument();
      }
    }

    public static void WriteXml(XmlWriter writer, T obj) {

      var serializer = XmlSerializerCache.Default.GetSerializer(typeof(T));
      serializer.Serialize(writer, obj);
    }
  }

  /// <summary>
  /// Sentinel singleton returned by the surrogate in place of a type reference that cannot be
  /// resolved; callers can compare against Instance by reference, because the private constructor
  /// allows no other instances.
  /// </summary>
  public class UnsupportedObject
  {
    private UnsupportedObject() { }
    public static UnsupportedObject Instance { get; }

    static UnsupportedObject()
    {
      Instance = new();
    }
  }
}
