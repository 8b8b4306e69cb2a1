using System.ComponentModel;
using DalroVio.Interfaces;

namespace DalroVio.Windows.Collections.ObjectModel
{
    /// <summary>
    /// Property change notifications that can be paused (<see cref="INotifyPausable.IsNotifying"/>) and
    /// re-announced at once (<see cref="INotifyPausable.Refresh"/>).
    /// </summary>
    public interface INotifyPropertyChangedEx : INotifyPropertyChanged, INotifyPausable
    {
    }
}
