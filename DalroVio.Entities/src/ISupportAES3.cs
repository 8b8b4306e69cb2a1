namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a model with AES3 digital inputs.
    /// </summary>
    public interface ISupportAES3
    {
    }
}
