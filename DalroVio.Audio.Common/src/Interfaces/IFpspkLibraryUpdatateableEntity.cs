/*
 * Entity with change notification exposing its current Fpspk preset list version.
 */
using System.ComponentModel;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IFpspkLibraryUpdatateableEntity : INotifyPropertyChanged
    {
        int CurrentFpspkPresetListVersion { get; }

    }
}
