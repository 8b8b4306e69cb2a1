/*
 * Exported view model for a delay block that exposes only its Delay component, supplied by
 * ViewModelManager on every read and never kept here.
 */
using System.ComponentModel.Composition;

using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.Audio.Common.Components.ViewModels;

namespace DalroVio.Audio.Common.ViewModels
{
    [Export]
    public class DelayProcessingBlockViewModel : GenericProcessingBlockViewModel<DelayProcessingBlock>
    {
        public DelayViewModel Delay{
            get { return ViewModelManager.GetViewModel<DelayViewModel>( this.Model.Delay ); }
        }

	}
}
