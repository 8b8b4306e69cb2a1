/*
 * Contract for an amplifier container that exposes its processing blocks as an observable
 * collection.
 */
using System.Collections.ObjectModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IAmplifier : IComponentContainer, IStatusAware, IViewModelable, IProvideViewModelGroupId
    {
        #region Properties
        ObservableCollection<IBlock> ProcessingBlocks { get; }

        #endregion
    }
}
