using DalroVio.Audio.Common;

namespace Armonia.UI.Workspace
{
    /// <summary>
    /// Implemented by view models able to give the view model that shows one of their impedance components.
    /// </summary>
    public interface IProvideImpedanceViewModel
    {
        object GetImpedanceViewModel(ImpedanceComponentWrapper wrapper);
    }
}
