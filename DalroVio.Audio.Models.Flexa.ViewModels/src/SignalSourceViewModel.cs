using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Common.Interfaces;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// One signal source as a backup-strategy priority shows it: the source itself (its model, which
    /// may give a root description such as "Dante") and its description.
    /// </summary>
    [Export]
    public class SignalSourceViewModel : GenericProcessingBlockViewModel<ISignalSource>
    {
        public string Description => Model.Description;
    }
}
