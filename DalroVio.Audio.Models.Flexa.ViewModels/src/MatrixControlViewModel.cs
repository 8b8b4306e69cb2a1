/*
 * Builds the matrix tab of a Flexa device. Its tab list holds the input matrix view model and,
 * when advanced mode is not restricted, the advanced matrix view model. Both are resolved from the
 * view model manager for the same model. The list is rebuilt on each model assignment and emptied
 * when UI resources are disposed.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.Resources;
using DalroVio.Globalization;
using DalroVio.MVVM;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class MatrixControlViewModel : EntityViewModelBase, IFlexaTabViewModel
    {
        public BindableCollection<object> Tabs { get; private set; }

        //We need componentPresenter to use only one instance of the previous matrix view model, because we will have
        //two different matrices under the hut.
        public InputMatrixViewModel InputMatrix => ViewModelManager.GetViewModel<InputMatrixViewModel>(Model);

        public AdvancedMatrixViewModel AdvancedMatrix => ViewModelManager.GetViewModel<AdvancedMatrixViewModel>(Model);

        public object DisplayImage => Images.ImagesLibrary.MatrixTab;

        public string Description => LocalizationManager.GetResource<string>(TextKeysFlexa.DANTEROUTING_Matrix);

        public MatrixControlViewModel()
        {
            Tabs = new BindableCollection<object>();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Clearing first keeps a reassigned model from stacking duplicate tabs. The input
            // matrix is always the first tab, and the advanced matrix is added only when
            // AdvancedModeEnable is not restricted.
            Tabs.Clear();
            Tabs.Add(InputMatrix);

            if (!InputMatrix.InputMatrixModel.AdvancedModeEnable.Restricted)
            {
                Tabs.Add(AdvancedMatrix);
            }
        }

        public bool IsInAlarm => false;

        protected override void DisposeUiThreadResources()
        {
            Tabs.Clear();

            base.DisposeUiThreadResources();
        }
    }
}
