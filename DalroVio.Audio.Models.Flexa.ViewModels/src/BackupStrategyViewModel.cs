/*
 * Builds a read-only, ordered list of priority view models from the model's sources when a model
 * is assigned, and clears that list again on disposal.
 */
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.ViewModels;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class BackupStrategyViewModel : GenericProcessingBlockViewModel<SourceSelector>
    {
        public string Description => Model.Description;

        public IReadOnlyList<BackupStrategyPriorityViewModel> Priority { get; private set; }

        protected override void DisposeReferences()
        {
            Priority = null;
            // Raising the change notice lets bindings see the cleared list.
            OnPropertyChanged(nameof(Priority));
            base.DisposeReferences();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            var model = Model;

            // With no model, Priority keeps its previous value.
            if (model == null)
                return;

            var priority = new List<BackupStrategyPriorityViewModel>();
            foreach (var source in model.Sources)
            {
                var viewModel = MVVM.ViewModelManager.GetViewModel<BackupStrategyPriorityViewModel>(source);
                // A null result skips that source.
                if (viewModel != null)
                {
                    // If the root model supports basic source selection, only active entries are
                    // kept; otherwise every entry is kept, in source order.
                    if (!(RootEntity.Model is Audio.Common.Interfaces.IHaveBasicSourceSelection) || viewModel.IsActive)
                        priority.Add(viewModel);
                }
            }
            Priority = priority.AsReadOnly();
        }
    }
}
