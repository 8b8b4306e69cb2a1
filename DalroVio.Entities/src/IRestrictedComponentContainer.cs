namespace DalroVio.Entities
{
    /// <summary>
    /// Container that can be restricted; its restriction applies to all components below it.
    /// </summary>
    public interface IRestrictedComponentContainer : IComponentContainer, IRestricted
    {
    }
}
