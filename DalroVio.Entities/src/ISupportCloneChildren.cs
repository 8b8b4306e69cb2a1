/*
 * Clones or removes children taken from a given source component container.
 */
namespace DalroVio.Entities
{
    public interface ISupportCloneChildren
    {
        void CloneChildren(IComponentContainer source);
        void RemoveChildren(IComponentContainer source);
    }
}
