namespace DalroVio.Entities.Grouping
{
    /// <summary>
    /// A groupable member that follows the polarity of the groups it belongs to. An advanced group
    /// manages the polarity only while all its members are such members, and while its polarity is
    /// editable it takes no other member.
    /// </summary>
    public interface ISupportGroupPolarity
    {
    }
}
