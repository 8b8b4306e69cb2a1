namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Model of the images placed on the workspace.
    /// </summary>
    public interface IImageModel : IEntityModel
    {
    }
}
