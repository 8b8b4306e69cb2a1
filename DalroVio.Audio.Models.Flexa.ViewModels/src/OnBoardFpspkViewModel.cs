/*
 * Lists a device's on-board fpspk presets and loads one of them, running both jobs on background
 * tasks. IsLoading is raised before each task starts and cleared in a finally block. Every change
 * to it recomputes CanRefresh, so a refresh or load requested while another is running returns at
 * once. The list is fetched when the model is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Presets.Interfaces;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.Windows.Input;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class OnBoardFpspkViewModel:EntityViewModelBase
    {
        public string Header => LocalizationManager.GetResource<string>(TextKeysFlexa.OnBoardFpspkTitle);

        private List<IPresetInfo> m_presets;
        public List<IPresetInfo> Presets
        {
            get => m_presets;
            private set
            {
                if (ReferenceEquals(m_presets, value))
                    return;

                m_presets = value;
                NotifyOfPropertyChange(() => Presets);
            }
        }

        private bool m_canRefresh;
        public bool CanRefresh
        {
            get => m_canRefresh;
            set
            {
                if (m_canRefresh == value)
                    return;

                m_canRefresh = value;
                NotifyOfPropertyChange(nameof(CanRefresh));
            }
        }

        private bool m_isLoading;

        public bool IsLoading
        {
            get => m_isLoading;
            set
            {
                if (m_isLoading == value)
                    return;

                m_isLoading = value;
                // CanRefresh is derived from IsLoading, so it is updated before IsLoading is
                // announced.
                UpdateCanRefresh();
                NotifyOfPropertyChange(nameof(IsLoading));
            }
        }

        public ICommand LoadPspk { get; private set; }

        public OnBoardFpspkViewModel()
        {
            // The command parameter is the preset to load, and only its Id is passed to the model.
            LoadPspk = new DelegateCommand<IPresetInfo>(loadPspk);
        }

        private void loadPspk(IPresetInfo obj)
        {
            if (IsLoading)
                return;

            // IsLoading is set on the calling thread, so a second request made before the task
            // runs is already rejected.
            IsLoading = true;

            //async call
            Task.Factory.StartNew(() =>
            {
                IsLoading = true;

                // Runs on a worker thread; IsLoading is cleared even if LoadPspk throws.
                try
                {
                    Model.LoadPspk(obj.Id);
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // CanRefresh starts false, so it must be computed before RefreshList, which would
            // otherwise return without fetching anything.
            UpdateCanRefresh();
            RefreshList();
        }

        public void RefreshList()
        {
            if (!CanRefresh)
                return;

            IsLoading = true;

            Task.Factory.StartNew(() =>
            {
                IsLoading = true;
                
                try
                {
                    var pspkList = Model.PspkPresetList(MemoryTypeEnum.OnBoardFpspk).ToList();

                    //Sort items by index
                    pspkList.Sort((x, y) => x.Id.CompareTo(y.Id));
                    // A new list is assigned each time, so the reference check in the setter lets
                    // the change notification through. For example, Ids 3, 1, 2 come out as 1, 2,
                    // 3.
                    Presets = pspkList;
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }
        
        public void UpdateCanRefresh()
        {
            CanRefresh = !IsLoading;
        }
    }
}
