namespace DalroVio.Audio.Entities.Interfaces
{
    /// <summary>
    /// Marks an entity whose status tree is applied detached from the block-level name and serial number: these are taken out
    /// of the tree before it is applied, and the name is put back afterwards.
    /// </summary>
    public interface INeedDetachTask
    {
    }
}
