namespace DalroVio.Entities
{
    /// <summary>
    /// A processing block of an entity: a container addressed by a block path that sends its
    /// commands through the entity it belongs to.
    /// </summary>
    public interface IBlock : IComponentContainer, IHaveRootEntity, IViewModelable
    {
        /// <summary>
        /// The block's id within its parent (the last part of its block path).
        /// </summary>
        string Id { get; }

        string GetBlockPath();

        /// <summary>
        /// The outermost block above this one (this block when it has no parent block).
        /// </summary>
        IBlock GetMainParentBlock();

        void InvokeCommand(Command command);

        bool InvokeCommandSynchronous(Command command, out Operation operation, int timeout = 10000);
    }
}
