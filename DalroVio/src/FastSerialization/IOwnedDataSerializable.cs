using System;

namespace DalroVio.FastSerialization;

/// <summary>
/// Interface for data serializable that needs an outside reference for its preloading other than self.
/// </summary>
[Obsolete("This method uses BinaryFormatter that is obsolete")]
public interface IOwnedDataSerializable
{
    /// <summary>
    /// Serializes the owned data.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="context">The context.</param>
    void SerializeOwnedData(SerializationWriter writer, object context);

    /// <summary>
    /// Deserializes the owned data.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="context">The context.</param>
    void DeserializeOwnedData(SerializationReader reader, object context);
}
