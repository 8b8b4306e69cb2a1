using System;

namespace DalroVio.Entities.Grouping
{
    /// <summary>
    /// Something that can be a member of groups.
    /// </summary>
    public interface IGroupable
    {
        /// <summary>
        /// The groups this item belongs to; adding or removing one also adds or removes the item in
        /// that group's <see cref="IGroup.Members"/>.
        /// </summary>
        GroupCollection Groups { get; }

        /// <summary>
        /// Whether this item accepts to be a member of <paramref name="group"/>.
        /// </summary>
        bool CanBeGroupedBy(IGroup group);

        /// <summary>
        /// Name of the amplifier the item belongs to (the amplifier's own name for an amplifier).
        /// </summary>
        string AmplifierName { get; }

        /// <summary>
        /// Id of the amplifier the item belongs to.
        /// </summary>
        Guid AmplifierGuid { get; }

        /// <summary>
        /// Index of the item inside its amplifier; members of one amplifier sort by it.
        /// </summary>
        int Index { get; }
    }
}
