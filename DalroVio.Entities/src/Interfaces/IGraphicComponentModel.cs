namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Model of the graphic components drawn on the workspace (notes, shapes, images).
    /// </summary>
    public interface IGraphicComponentModel : IEntityModel
    {
    }
}
