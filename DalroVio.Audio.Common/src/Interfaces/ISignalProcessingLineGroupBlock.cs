/*
 * A signal processing block that is also an input and output group, holding its processing lines
 * in an observable collection.
 */
using DalroVio.Entities;
using System.Collections.ObjectModel;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface ISignalProcessingLineGroupBlock : ISignalProcessingBlock , ISignalInputGroup, ISignalOutputGroup
    {
        #region Public Properties

        ObservableCollection<ISignalProcessingLine> ProcessingLines { get; }
        #endregion
    }
}
