using System.ComponentModel;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Extensions.OperatorView.Services;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that is bound to an advanced group and drives it.
    /// </summary>
    [Priority(16)]
    public interface IAmAssegnable : IAmToolProperty, INotifyPropertyChanged
    {
        IAdvancedGroup AssignedGroup { get; }

        void AssignGroup(IAdvancedGroup advancedGroup);
    }
}
