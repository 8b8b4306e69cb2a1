using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Editable delay control.
    /// </summary>
    public interface IProvideRbDelay
    {
        IEditableComponent<double> ProvideDelay { get; }
    }
}
