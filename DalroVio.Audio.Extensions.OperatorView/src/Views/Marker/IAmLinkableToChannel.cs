using DalroVio.Audio.Extensions.OperatorView.Services;
using DalroVio.Entities;
using DalroVio.Entities.Windows;

namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// A tool that follows one channel of the group its assignable tool is bound to.
    /// </summary>
    [Priority(17)]
    public interface IAmLinkableToChannel : IAmToolProperty
    {
        IAmAssegnable AssegnableTool { get; }

        IGroupOverview AssignedChannel { get; }

        void AssignChannel(IGroupOverview channel);
    }
}
