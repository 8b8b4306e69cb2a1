namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Model of the racks placed on the workspace.
    /// </summary>
    public interface IRackModel : IEntityModel
    {
    }
}
