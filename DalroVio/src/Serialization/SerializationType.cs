namespace DalroVio.Serialization
{
  /// <summary>
  /// The format SerializationHelper saves and loads data in.
  /// </summary>
  public enum SerializationType
  {
    Xml,
    Binary,
    Text,
  }
}
