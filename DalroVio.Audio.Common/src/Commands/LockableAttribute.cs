namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// A device attribute that can be locked, named by its Armonia key.
    /// </summary>
    public class LockableAttribute
    {
        public string Id { get; }

        public LockableAttribute(string id)
        {
            Id = id;
        }
    }
}
