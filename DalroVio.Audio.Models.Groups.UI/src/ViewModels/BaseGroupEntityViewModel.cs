/*
 * Builds the tab list for a group entity according to its concrete type, tracks which tab is
 * selected, and maps sub-page navigation requests onto tab indexes. OnModelAssigned fills Tabs: an
 * advanced group gets a details tab and then an equalizer tab, with the equalizer tab selected. A
 * basic group gets only a details tab, which is selected. TryShowSubPage relies on that order,
 * with details at index 0 and equalizer at index 1. GetEqualizerViewModel gives an equalizer view
 * model only for the group's own equalizer.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Models.Groups.UI.ViewModels
{
    public class BaseGroupEntityViewModel : BaseEntityViewModel<BaseGroupEntity>, IHaveRootEntity, Armonia.UI.Workspace.IProvideEqualizerViewModel, Armonia.UI.ICanShowSubPage
    {
        #region Fields

        /// <summary>
        /// Starts at 1 while Tabs is still empty; OnModelAssigned replaces it with 0 or 1 once an
        /// advanced or basic group is assigned.
        /// </summary>
        private int m_selectedTabIndex;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// The group model is its own root entity.
        /// </summary>
        public IEntity RootEntity => Model;

        /// <summary>
        /// Every tab in Tabs exposes a title to show and an alarm flag.
        /// </summary>
        public interface IGroupTabViewModel
        {
            #region Properties

            string DisplayName { get; }

            bool IsInAlarm { get; }

            #endregion //Properties
        }

        public int SelectedTabIndex
        {
            get => m_selectedTabIndex;
            set => this.SetPropertyValueWithPropertyEvents(value, ref m_selectedTabIndex);
        }

        public BindableCollection<IGroupTabViewModel> Tabs { get; }

        #endregion //Properties

        #region Construction

        public BaseGroupEntityViewModel()
        {
            Tabs = new BindableCollection<IGroupTabViewModel>();
            m_selectedTabIndex = 1;
        }

        #endregion //Construction

        #region Methods

        /// <summary>
        /// Tabs are added before the base call, and their order must match the indexes that
        /// TryShowSubPage selects. A model of any other type leaves Tabs empty.
        /// </summary>
        protected override void OnModelAssigned()
        {
            if (Model is AdvancedGroup)
            {
                var viewModel = ViewModelManager.GetViewModel<AdvancedGroupDetailsViewModel>(Model);
                Tabs.Add(viewModel);

                var equalizerViewModel = ViewModelManager.GetViewModel<GroupEqualizerViewModel>(Model);
                Tabs.Add(equalizerViewModel);

                SelectedTabIndex = 1;
            }
            else if (Model is BasicGroup)
            {
                var viewModel = ViewModelManager.GetViewModel<BasicGroupDetailsViewModel>(Model);
                Tabs.Add(viewModel);
                SelectedTabIndex = 0;
            }
            base.OnModelAssigned();

        }


        /// <summary>
        /// Returns true when the category maps to a tab of this group and selects that tab, or
        /// false so the caller can look elsewhere.
        /// </summary>
        public bool TryShowSubPage(Armonia.UI.SubPageCategory subPage)
        {
            switch (subPage)
            {
                case Armonia.UI.SubPageCategory.Groups_Basic_Details:
                case Armonia.UI.SubPageCategory.Groups_Advanced_Details:
                    SelectedTabIndex = 0;
                    return true;

                case Armonia.UI.SubPageCategory.Groups_Advanced_Equalizer:
                case Armonia.UI.SubPageCategory.Groups_Advanced_XOver:
                case Armonia.UI.SubPageCategory.Groups_Advanced_Fir:
                    // A basic group has only its details tab, so the equalizer, crossover and FIR
                    // categories are refused rather than selecting a missing index.
                    if(Tabs.Count <= 1)
                    {
                        return false;
                    }
                    SelectedTabIndex = 1;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Comparing interface-typed values with == checks reference identity, so only the exact
        /// equalizer instance of this advanced group matches. Each matching call builds a new view
        /// model, and everything else returns null.
        /// </summary>
        public object GetEqualizerViewModel(IEqualizer equalizer)
        {
            var model = Model as AdvancedGroup;
            if (model != null && model.Equalizer == equalizer)
            {
                return new GroupEqualizerViewModel() { Model = model };
            }
            return null;
            
        }
        #endregion //Methods
    }
}
