using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Editable shading control.
    /// </summary>
    public interface IProvideRbShading
    {
        IEditableComponent<double> ProvideShading { get; }
    }
}
