namespace DalroVio.Entities
{
    /// <summary>
    /// Module of a racked device that the rack view shows on its own.
    /// </summary>
    public interface IRackableModule : IComponentContainer
    {
    }
}
