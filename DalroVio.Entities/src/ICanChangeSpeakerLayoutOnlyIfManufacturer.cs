namespace DalroVio.Entities
{
    /// <summary>
    /// Capability marker on an entity model: the speaker layout may be changed only by a manufacturer user.
    /// </summary>
    public interface ICanChangeSpeakerLayoutOnlyIfManufacturer
    {
    }
}
