/*
 * Shows the Dante output routes of the root entity's input source. The routes are looked up
 * through the shared view-model manager each time DanteOuts is read, so this view model keeps no
 * route list of its own.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.Audio.Common.Windows;
using DalroVio.Audio.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Flexa;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class SystemInfoDanteRoutingViewModel : EntityViewModelBase
    {
        public BindableCollection<DanteRouteViewModel> DanteOuts
        {
            get { return
                    ViewModelManager.GetViewModel<InputSourceViewModel>(RootEntity.InputSource).DanteOuts;
            }
        }

        public SystemInfoDanteRoutingViewModel() { }
    }
}
