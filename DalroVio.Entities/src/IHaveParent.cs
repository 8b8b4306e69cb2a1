namespace DalroVio.Entities
{
    /// <summary>
    /// Interface used to identify a context object.
    /// </summary>
    public interface IHaveParent
    {
        /// <summary>
        /// The direct parent of this object.
        /// </summary>
        IBlock Parent { get; }
    }
}
