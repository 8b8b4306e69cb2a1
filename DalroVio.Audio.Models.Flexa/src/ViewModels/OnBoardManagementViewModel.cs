/*
 * Builds the on-board memory tab of a Flexa device from two sources. The first is an fpspk preset
 * tab, added when the device model handles active speaker presets. It is followed by the features
 * the parent FlexaViewModel displays. The tab list is created when the model is assigned and
 * rebuilt whenever the parent is replaced, its DisplayedFeatures property changes, or that
 * collection changes. Each rebuild also recomputes UserCanAccess and keeps the selected tab index
 * as close as possible to its previous value.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Models.Flexa.Resources;
using DalroVio.Entities;
using DalroVio.Entities.Windows.ActiveSpeakers;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.Windows.Input;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    public class OnBoardManagementViewModel : EntityViewModelBase, IFlexaTabViewModel
    {
        private FlexaViewModel m_father;
        public FlexaViewModel Father
        {
            get => m_father;
            set
            {
                if (ReferenceEquals(m_father, value))
                    return;

                // Handlers move from the old parent to the new one, so only the current parent
                // triggers rebuilds. The rebuild that follows reads Tabs and Model, so the model
                // must be assigned before Father is set.
                if (m_father != null)
                {
                    m_father.PropertyChanged -= m_father_PropertyChanged;
                    m_father.DisplayedFeatures.CollectionChanged -= DisplayedFeatures_CollectionChanged;
                }

                m_father = value;

                if (m_father != null)
                {
                    m_father.PropertyChanged += m_father_PropertyChanged;
                    m_father.DisplayedFeatures.CollectionChanged += DisplayedFeatures_CollectionChanged;
                }

                initializeTabs();
                NotifyOfPropertyChange(() => Father);
            }
        }

        public object DisplayImage => Resources.Resources.BRUSH_SnapshotTab;
        public string Description => LocalizationManager.GetResource<string>(TextKeys.Instance.OnBoardMemory);

        public BindableCollection<object> Tabs { get; private set; }

        public bool IsInAlarm => false;

        private void m_father_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This reacts only when the parent replaces its DisplayedFeatures collection. Changes
            // to the items arrive through DisplayedFeatures_CollectionChanged.
            if (e.PropertyName != nameof(FlexaViewModel.DisplayedFeatures))
                return;

            initializeTabs();
        }

        private void DisplayedFeatures_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            initializeTabs();
        }

        private int m_selectedTabIndex;
        public int SelectedTabIndex
        {
            get => m_selectedTabIndex;
            set
            {
                if (m_selectedTabIndex == value)
                    return;

                m_selectedTabIndex = value;
                NotifyOfPropertyChange(() => SelectedTabIndex);
            }
        }

        private void initializeTabs()
        {
            //If the model is an activeSpeaker the fpspk tab can be instantiated. It is only for Flexa active speakers
            UserCanAccess = !(Model is IActiveSpeaker) || Model.Model.ManufacturerId != "";

            // A negative index becomes 0. With no tabs at all, the final index is Math.Min(0, -1)
            // = -1.
            var safeIndex = Math.Max(0, SelectedTabIndex);

            // Notifications are muted while the list is cleared and refilled, and a single Refresh
            // then announces the result.
            Tabs.IsNotifying = false;
            Tabs.Clear();

            if (Model.Model is ICanHandleActiveSpeakersPresets)
            {
                var fpspk = ViewModelManager.GetViewModel<OnBoardFpspkViewModel>(Model);
                // The fpspk tab is added only when the view model manager returns one, and it is
                // placed ahead of the parent's features.
                if (fpspk != null)
                    Tabs.Add(fpspk);
            }

            if(Father != null)
                Tabs.AddRange(Father.DisplayedFeatures);

            Tabs.IsNotifying = true;
            Tabs.Refresh();

            // The previous index is capped by the last tab index, e.g. index 4 with 3 tabs becomes
            // 2.
            SelectedTabIndex = Math.Min(safeIndex, Tabs.Count - 1);
        }

        private bool m_userCanAccess;
        public bool UserCanAccess
        {
            get => m_userCanAccess;
            set
            {
                if (m_userCanAccess == value)
                    return;

                m_userCanAccess = value;
                NotifyOfPropertyChange(() => UserCanAccess);
            }
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // A fresh collection is created on each model assignment, before the first rebuild
            // fills it.
            Tabs = new BindableCollection<object>();
            initializeTabs();
        }
    }
}
