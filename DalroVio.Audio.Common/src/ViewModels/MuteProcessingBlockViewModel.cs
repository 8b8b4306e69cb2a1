/*
 * Exposes the mute part of a MuteProcessingBlock as a view model, fetched from ViewModelManager
 * each time Mute is read.
 */
using DalroVio.Audio.Common.Components.ViewModels;
using DalroVio.MVVM;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class MuteProcessingBlockViewModel : GenericProcessingBlockViewModel<MuteProcessingBlock>
    {
        public MuteViewModel Mute
        {
            get { return ViewModelManager.GetViewModel<MuteViewModel>(Model.Mute); }
        }
    }
}
