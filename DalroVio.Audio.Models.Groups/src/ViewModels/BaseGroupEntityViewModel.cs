/*
 * Top-level view model for a group entity. When a group is assigned, it fills Tabs with the tab
 * view models that fit the group's concrete type, each obtained from ViewModelManager for the same
 * model. It exposes the group as the root entity and can hand out an equalizer view model for the
 * group's own equalizer. Every tab implements the nested IGroupTabViewModel contract, so the view
 * can show each tab's name and alarm state.
 */
using Armonia.UI.Workspace;

using Caliburn.Micro;

using DalroVio.Audio.Entities;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.MVVM;
using DalroVio.Entities;


namespace DalroVio.Audio.Models.Groups.ViewModels
{
    public class BaseGroupEntityViewModel : MVVM.Windows.BaseEntityViewModel<BaseGroupEntity>, IHaveRootEntity, IProvideEqualizerViewModel
    {
        #region Public Methods

        public BaseGroupEntityViewModel()
        {
            Tabs = new BindableCollection<IGroupTabViewModel>();
        }

        protected override void OnModelAssigned()
        {
            // AdvancedGroup is tested first, so it gets the details and equalizer tabs even if it
            // would also match BasicGroup; any other group type gets no tabs.
            if (Model is AdvancedGroup)
            {
                var detailsViewModel = ViewModelManager.GetViewModel<AdvancedGroupDetailsViewModel>(Model);
                Tabs.Add(detailsViewModel);

                var equalizerViewModel = ViewModelManager.GetViewModel<GroupEqualizerViewModel>(Model);
                Tabs.Add(equalizerViewModel);
            }
            else if (Model is BasicGroup)
            {
                var detailsViewModel = ViewModelManager.GetViewModel<BasicGroupDetailsViewModel>(Model);
                Tabs.Add(detailsViewModel);
            }

            base.OnModelAssigned();
        }

        public object GetEqualizerViewModel(IEqualizer equalizer)
        {
            // Returns a fresh view model only when the model is an advanced group whose equalizer
            // equals the one asked for, otherwise null.
            if (Model is AdvancedGroup group && group.Equalizer == equalizer)
            {
                var vm = new GroupEqualizerViewModel();
                vm.Model = group;
                return vm;
            }
            return null;
        }
        #endregion Public Methods

        #region Public Properties

        public IEntity RootEntity { get => Model; }

        public BindableCollection<IGroupTabViewModel> Tabs { get; }
        #endregion Public Properties

        #region Other

        public interface IGroupTabViewModel
        {
            #region Properties

            string DisplayName { get; }

            bool IsInAlarm { get; }

            #endregion Properties
        }

        #endregion Other
    }
}
