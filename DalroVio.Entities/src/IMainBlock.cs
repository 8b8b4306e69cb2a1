namespace DalroVio.Entities
{
    /// <summary>
    /// The outermost block of an entity (what <see cref="IBlock.GetMainParentBlock"/> reaches): it
    /// holds the entity and its model, and tells the blocks below whether values are arriving in
    /// bulk (a preset load or a remote client update) rather than from the user.
    /// </summary>
    public interface IMainBlock : IBlock
    {
        /// <summary>
        /// The entity model, which provides the state details of the blocks.
        /// </summary>
        IProvideStateDetails Model { get; }

        /// <summary>
        /// The entity the block belongs to.
        /// </summary>
        IEntity Entity { get; }

        /// <summary>
        /// True while a preset is being loaded.
        /// </summary>
        bool IsPresetLoading { get; }

        /// <summary>
        /// True while values from a remote client are being applied.
        /// </summary>
        bool IsUpdatingFromRemoteClient { get; }
    }
}
