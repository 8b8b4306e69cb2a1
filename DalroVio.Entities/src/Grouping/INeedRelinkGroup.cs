namespace DalroVio.Entities.Grouping
{
    /// <summary>
    /// Entity whose group links are rebuilt after the groups of a loaded system are restored.
    /// </summary>
    public interface INeedRelinkGroup
    {
        void RelinkGroups();
    }
}
