namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a model with an external gain input.
    /// </summary>
    public interface ISupportExternalGain
    {
    }
}
