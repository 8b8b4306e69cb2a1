namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    #region Using Directives

    using System.ComponentModel.Composition;
    using Audio.Common.ViewModels;
    using MVVM;


    #endregion


    /// <summary>
    /// Lists the processing stages in display order: source, matrix, input EQ, speakers.
    /// </summary>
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

            // Clearing first keeps a reassigned model from stacking a second set of entries; the
            // list always holds exactly these four.
            Items.Clear();
            Items.Add(new Item<InputSourceViewModel>
            {
                Description = "Source",
                Model = Model.InputSource,
            });
            Items.Add(new Item<InputMatrixViewModel>
            {
                Description = @"Matrix",
                Model = Model.InputMatrix,
            });
            Items.Add(new Item<InputProcessingViewModel>
            {
                Description = @"Input EQ",
                Model = Model.InputProcessing,
            });
            // Unlike the others, this entry gets the whole model rather than a child, with the
            // "Overview" context.
            Items.Add(new Item<SpeakersViewModel>
            {
                Description = @"Speakers",

                Model = Model,
                Context = @"Overview",
            });
        }
    }
}
