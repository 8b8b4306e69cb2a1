namespace DalroVio.Entities.Grouping
{
    /// <summary>
    /// A group of groupable members.
    /// </summary>
    public interface IGroup : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The members; adding or removing one also adds or removes this group in its
        /// <see cref="IGroupable.Groups"/>.
        /// </summary>
        GroupableCollection Members { get; }

        /// <summary>
        /// The group's place in the ordered list of groups.
        /// </summary>
        uint Index { get; set; }

        /// <summary>
        /// The group's id: the id of the entity that is the group.
        /// </summary>
        System.Guid Id => this is IEntity entity ? entity.Id : System.Guid.Empty;

        /// <summary>
        /// The group's name: the name of the entity that is the group.
        /// </summary>
        string Name => this is IEntity entity ? entity.Name : null;

        /// <summary>
        /// True while the members are being removed and added again by <see cref="Relink"/>.
        /// </summary>
        bool IsRelinking { get; }

        /// <summary>
        /// Whether the member may join this group; when not, <paramref name="errorType"/> tells why.
        /// </summary>
        bool CanGroup(IGroupable groupable, out CanGroupErrors errorType);

        /// <summary>
        /// Links the member again to the group after its links were dropped.
        /// </summary>
        void Relink(IGroupable groupable);

        /// <summary>
        /// Called once the links of a loaded system are restored.
        /// </summary>
        void OnLinkRestored();
    }
}
