using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Editable gain control.
    /// </summary>
    public interface IProvideRbGain
    {
        IEditableComponent<double> ProvideGain { get; }
    }
}
