namespace DalroVio.FastSerialization
{
    /// <summary>
    /// Serializes its own data and can be created again (with a parameterless constructor) when read
    /// back.
    /// </summary>
    public interface IOwnedDataSerializableAndRecreatable : IOwnedDataSerializable
    {
    }
}
