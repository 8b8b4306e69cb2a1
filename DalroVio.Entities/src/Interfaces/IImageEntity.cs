using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// Picture placed on the workspace: the image file it shows and how opaque it is drawn.
    /// </summary>
    public interface IImageEntity : IGraphicComponentEntity
    {
        string ImageSource { get; set; }

        IEditableComponent<double> ImageOpacity { get; }
    }
}
