/*
 * Exposes overview sub-view-models, each fetched from ViewModelManager on every property read:
 * details and processing views for the entity Model itself, and one details view per entry of
 * Model.Modules.
 */
namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using Audio.Common.ViewModels;
    using MVVM;
    using Caliburn.Micro;

	[Export]
	public class OverviewViewModel : EntityViewModelBase 
	{
        public OverviewDetailsViewModel PowerSupply { get { return ViewModelManager.GetViewModel<OverviewDetailsViewModel>(Model); } }
        /// <summary>
        /// PowerSupply and ControlBoard make the identical request, the same view model type for
        /// the same Model.
        /// </summary>
        public OverviewDetailsViewModel ControlBoard { get { return ViewModelManager.GetViewModel<OverviewDetailsViewModel>(Model); } }
        public ProcessingViewModel DspProcessing { get { return ViewModelManager.GetViewModel<ProcessingViewModel>(Model); } }
        public IEnumerable<OverviewDetailsViewModel> Modules { get { return GetModules(); } }


        public OverviewViewModel()
        {
        }


        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
        }

        /// <summary>
        /// The iterator is deferred, so Model.Modules is walked anew and each view model is fetched
        /// again whenever the sequence is enumerated.
        /// </summary>
        private IEnumerable<OverviewDetailsViewModel> GetModules()
        {
            foreach (var module in Model.Modules)
                yield return ViewModelManager.GetViewModel<OverviewDetailsViewModel>(module);
        }

	}
}
