namespace DalroVio.Entities
{
    /// <summary>
    /// Capability marker on an entity model: the user may change the speaker layout of devices of this model.
    /// </summary>
    public interface ICanChangeSpeakerLayout
    {
    }
}
