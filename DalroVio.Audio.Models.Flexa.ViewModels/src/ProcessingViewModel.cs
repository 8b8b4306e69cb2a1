/*
 * On each model assignment, rebuilds an ordered list of described items for the entity's
 * processing chain: source, matrix, input EQ and speakers, each naming a view model type and the
 * model it receives.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    #region Using Directives

    using System.ComponentModel.Composition;
    using Audio.Common.ViewModels;
    using MVVM;


    #endregion


    [Export]
    public class ProcessingViewModel : EntityViewModelBase
    {
        #region Construction


        public ProcessingViewModel()
        {
        }

        #endregion


        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Cleared so the list built below reflects only the current Model.
            ClearItems();
            // Items are added in chain order; the first three take sub-models of Model.
            AddItem(new DalroVio.Audio.Common.Windows.ViewModels.BaseViewModel.Item<InputSourceViewModel>
            {
                Description = "Source",
                Model = Model.InputSource,
            });
            AddItem(new DalroVio.Audio.Common.Windows.ViewModels.BaseViewModel.Item<InputMatrixViewModel>
            {
                Description = @"Matrix",
                Model = Model.InputMatrix,
            });
            AddItem(new DalroVio.Audio.Common.Windows.ViewModels.BaseViewModel.Item<InputProcessingViewModel>
            {
                Description = @"Input EQ",
                Model = Model.InputProcessing,
            });
            // Speakers takes the whole Model rather than a sub-model, plus an Overview context
            // string.
            AddItem(new DalroVio.Audio.Common.Windows.ViewModels.BaseViewModel.Item<SpeakersViewModel>
            {
                Description = @"Speakers",

                Model = Model,
                Context = @"Overview",
            });
        }
    }
}
