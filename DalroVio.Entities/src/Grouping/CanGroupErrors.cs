namespace DalroVio.Entities.Grouping
{
    /// <summary>
    /// Why a group refuses a member (<see cref="IGroup.CanGroup"/>).
    /// </summary>
    public enum CanGroupErrors
    {
        None,
        Polarity,
        Other,
        ElementIsAlreadyGrouped,
        UnsupportedEntityType,
        EntityAlreadyInGroup
    }
}
